/*
 * Flat input for one payee's I480_6D form. It holds agent and payee identity, a customer number,
 * contacts, amendment or deletion state and control numbers. It also holds many distribution,
 * interest and dividend lines as strings, often split by alternative-tax treatment, plus a list of
 * debt-discharge reasons and a disability pension flag with its amount.
 */
using System;
using System.Collections.Generic;

using RalmeVia.Module.PRPay24.Data.Entities;

namespace RalmeVia.Module.PRPay24.PdfMappings.Entities
{
    public class I480_6DPdf
    {
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public bool Deleted { get; set; }

        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        public string CustomerNumber { get; set; }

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
        /// Amounts are strings passed through unchanged. Several lines come in pairs with an
        /// AlternativeTax twin, and both members of a pair must be set separately.
        /// </summary>
        public string AccumulatedGain { get; set; }

        public string DistributionsAmountsSection1023_06j { get; set; }

        public string CompensationInjuriesSection1031_01b { get; set; }

        public string DistributionsNonDeductibleRetirementAccts { get; set; }

        public string RentResidentialProperty { get; set; }

        public string InterestObligationsUSA { get; set; }

        public string InterestObligationsPR { get; set; }

        public string InterestMortgage { get; set; }

        public string InterestMortgageSubjectAlternativeTax { get; set; }

        public string OtherInterest { get; set; }

        public string OtherInterestSubjectAlternativeTax { get; set; }

        /// <summary>
        /// Obsolete with error false, so remaining uses compile with only a warning.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public string DividendsLimitedDividends { get; set; }

        /// <summary>
        /// Obsolete with error false, like DividendsLimitedDividends above.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public string DividendsLimitedDividendsAlternativeTax { get; set; }

        public string DividendsCooperative { get; set; }

        public string DividendsCooperativeAlternativeTax { get; set; }

        public string DividendsInternationalInsurer { get; set; }

        /// <summary>
        /// Obsolete with error false, so remaining uses compile with only a warning.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public string DividendsPrepayment { get; set; }

        public string DebtDischarge { get; set; }

        public string Line20 { get; set; }

        public string Line21 { get; set; }

        public string OtherPaymentsAlternativeTax { get; set; }

        /// <summary>
        /// Total and TotalAlternativeTax are supplied strings and are not recomputed from the lines
        /// here.
        /// </summary>
        public string Total { get; set; }

        public string TotalAlternativeTax { get; set; }

        public string ControlNumber { get; set; }

        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        public string OtherInterestNotSubjectAlternateBasicTax { get; set; }

        public string DividendsExemptBusinessesNotAlternateBasicTax { get; set; }

        public string DividendsAct142017 { get; set; }

        public string OtherDividends { get; set; }

        public string OtherDividendsAlternateBasicTax { get; set; }

        public string OtherDividendsNotAlternateBasicTax { get; set; }

        public string OtherPaymentsNotAlternativeTax { get; set; }

        /// <summary>
        /// DebtDischargeReasons has no initializer, so it is null until a caller assigns a list.
        /// Code that reads it must handle null as well as an empty list.
        /// </summary>
        public List<string> DebtDischargeReasons { get; set; }

        public string InterestOnBondsNotesOrOtherSection607056H { get; set; }

        public string DividendsFromExemptBusinessUnderSection607056E { get; set; }

        public string PayeeEmail { get; set; }

        /// <summary>
        /// The flag and its amount are independent properties; setting one does not set the other.
        /// </summary>
        public bool DisabilityPension { get; set; }

        public string DisabilityPensionAmount { get; set; }
    }
}
