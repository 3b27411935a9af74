/*
 * Carries the values for one 480.6A PDF: print and status flags, the withholding agent's and
 * payee's identity and addresses, control numbers with an amendment reason, and one string per
 * reported payment line.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class I480_6APdf
    {
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// Nullable; it stays null when no amendment date is set, and nothing in this class ties it
        /// to the Amended flag.
        /// </summary>
        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        public string WithholdingAgentEin { get; set; }

        public string WithholdingAgentName { get; set; }

        /// <summary>
        /// Both addresses use the shared Address entity from the data layer instead of flat
        /// strings.
        /// </summary>
        public Address WithholdingAgentAddress { get; set; }

        public string CompanyPhone { get; set; }

        public string CompanyEmail { get; set; }

        public string PayeeSSN { get; set; }

        public string PayeeName { get; set; }

        public Address PayeeAddress { get; set; }

        public string PayeeBankAccountNo { get; set; }

        public string PayeeEmail { get; set; }

        public string ControlNumber { get; set; }

        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        /// <summary>
        /// Every amount from here down is a string, so values arrive already formatted and nothing
        /// here totals them.
        /// </summary>
        public string Rents { get; set; }

        public string InterestSection04 { get; set; }

        public string InterestSection05B { get; set; }

        public string OtherInterests { get; set; }

        public string Dividends { get; set; }

        public string CapitalGainDistributions { get; set; }

        public string DebtDischarge { get; set; }

        public string Royalties { get; set; }

        public string PaymentsVirtualTechnologyToolsOtherSubscriptions { get; set; }

        public string ProfessionalAssociationsFees { get; set; }

        public string HomeownersAssociationsFeesPaid { get; set; }

        public string OtherPayments { get; set; }

        /// <summary>
        /// Gross Proceeds
        /// </summary>
        public string GrossProceeds { get; set; }
    }
}
