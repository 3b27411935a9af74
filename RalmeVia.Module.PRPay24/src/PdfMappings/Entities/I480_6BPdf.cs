/*
 * Flat input for one payee's I480_6B form. It holds agent and payee identity, addresses and
 * contacts, amendment or deletion state, a waiver number and control numbers. It also holds two
 * parallel sets of payment strings: amounts paid and amounts withheld.
 */
namespace RalmeVia.Module.PRPay24.PdfMappings.Entities
{
    using System;

    using Data.Entities;

    public class I480_6BPdf
    {
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public bool Deleted { get; set; }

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

        /// <summary>
        /// DividendsPercent is a string like every amount below, so it is printed exactly as
        /// supplied.
        /// </summary>
        public string DividendsPercent { get; set; }

        /// <summary>
        /// CapitalAsset and MoreThanOneHolder are plain booleans and default to false.
        /// </summary>
        public bool CapitalAsset { get; set; }

        public bool MoreThanOneHolder { get; set; }

        public string ControlNumber { get; set; }

        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        public string WaiverNumber { get; set; }

        public string PayeeEmail { get; set; }

        /// <summary>
        /// Each payment line from here to OtherPayments has a Withheld property further down with
        /// the same suffix. Together they give paired paid and withheld columns, so a line added to
        /// one list needs its partner in the other.
        /// </summary>
        public string PaymentsJudicial { get; set; }

        public string DividendsWithhold15 { get; set; }

        public string DividendsSubjectPreferentialRateSpecialAct { get; set; }

        public string CompensationPaidSport { get; set; }

        public string InterestSection04 { get; set; }

        public string InterestSection05B { get; set; }

        public string DividendsIndustrial { get; set; }

        public string DividendsAct142017 { get; set; }

        public string OtherPayments { get; set; }

        /// <summary>
        /// Withheld amounts, in the same order as the payment lines above.
        /// </summary>
        public string WithheldPaymentsJudicial { get; set; }

        public string WithheldDividendsWithhold15 { get; set; }

        public string WithheldDividendsSubjectPreferentialRateSpecialAct { get; set; }

        public string WithheldCompensationPaidSport { get; set; }

        public string WithheldInterestSection04 { get; set; }

        public string WithheldInterestSection05B { get; set; }

        public string WithheldDividendsIndustrial { get; set; }

        public string WithheldDividendsAct142017 { get; set; }

        public string WithheldOtherPayments { get; set; }
    }
}
