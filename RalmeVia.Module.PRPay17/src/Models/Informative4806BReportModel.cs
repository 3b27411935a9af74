/*
 * Flat row for one 4806B informative document: identifiers and serial numbers, payee data, then
 * decimal amounts by payment kind, most paired with a withheld amount in a field ending in Wh.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class Informative4806BReportModel
    {
        public string Id { get; set; }

        public string SocialSecurity { get; set; }

        public string Name { get; set; }

        public string SerialNumber { get; set; }

        public string OriginalSerialNumber { get; set; }

        public string ConfirmationNumber { get; set; }

        public string DocumentType { get; set; }

        /// <summary>
        /// Expense amounts have no Wh partner, unlike most of the payment fields.
        /// </summary>
        public decimal IndividualExpenses { get; set; }

        public decimal CorporationExpenses { get; set; }

        public decimal PaymentsIndividual { get; set; }

        public decimal PaymentsCorporation { get; set; }

        public decimal PaymentsIndividualWh { get; set; }

        public decimal PaymentsCorporationWh { get; set; }

        public decimal PaymentsJudicial { get; set; }

        public decimal PaymentsJudicialWh { get; set; }

        /// <summary>
        /// Marked Obsolete with false as the error flag, so code that uses it still builds, with a
        /// warning.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public decimal PartnershipDistributions { get; set; }

        public decimal Dividends5 { get; set; }

        public decimal Dividends5Wh { get; set; }

        /// <summary>
        /// Its withheld partner is Dividends15Wh further down, not the next property; the same
        /// holds for DividendsAct142017 and OtherPayments.
        /// </summary>
        public decimal Dividends15 { get; set; }

        public decimal DividendsAct142017 { get; set; }

        public decimal OtherPayments { get; set; }

        public decimal Dividends15Wh { get; set; }

        public decimal Sports { get; set; }

        public decimal SportsWh { get; set; }

        public decimal Interest102304 { get; set; }

        public decimal Interest102304Wh { get; set; }

        public decimal Interest102305 { get; set; }

        public decimal Interest102305Wh { get; set; }

        public decimal DividendsIndustrial { get; set; }

        public decimal DividendsIndustrialWh { get; set; }

        /// <summary>
        /// Withheld partner of the obsolete PartnershipDistributions, marked the same way.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public decimal PartnershipDistributionsWh { get; set; }

        public decimal DividendsAct142017Wh { get; set; }

        public decimal OtherPaymentsWh { get; set; }
    }
}
