/*
 * Flat input for one payee's I480_6A form. It holds withholding agent and payee identity,
 * addresses and contacts, the amendment or deletion state with control numbers, and one string per
 * payment line.
 */
namespace RalmeVia.Module.PRPay24.PdfMappings.Entities
{
    using System;

    using Data.Entities;

    public class I480_6APdf
    {
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// AmendedDate is nullable, so a form that was never amended can leave it null while
        /// Amended stays false.
        /// </summary>
        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        public string WithholdingAgentEin { get; set; }

        public string WithholdingAgentName { get; set; }

        public Address WithholdingAgentAddress { get; set; }

        public string CompanyPhone { get; set; }

        public string CompanyEmail { get; set; }

        public string PayeeSSN { get; set; }

        public string PayeeName { get; set; }

        public Address PayeeAddress { get; set; }

        public string PayeeBankAccountNo { get; set; }

        public string PayeeEmail { get; set; }

        public string ControlNumber { get; set; }

        /// <summary>
        /// ControlNumber and ControlNumberOriginal are separate strings, so an amended form can
        /// carry two control numbers at once.
        /// </summary>
        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        public bool MoreThanOneHolder { get; set; }

        /// <summary>
        /// Payment amounts are kept as preformatted strings. They go to the PDF as given, and
        /// nothing here sums or checks them.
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

        public string GrossProceeds { get; set; }
    }
}
