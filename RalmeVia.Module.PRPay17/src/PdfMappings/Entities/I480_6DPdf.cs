/*
 * Holds one payee's statement as plain auto-properties: a customer number, many income lines, and
 * an alternative-tax split for several of those lines. Most income lines come as a base string
 * plus companion strings named for alternative or alternate basic tax. Each string is independent,
 * so the class never derives one from another. DebtDischargeReasons is the only collection among
 * these statement classes.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class I480_6DPdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public bool Deleted { get; set; }
        public DateTime? AmendedDate { get; set; }
        public string ConfirmationNumber { get; set; }
        /// <summary>
        /// CustomerNumber appears only in this statement class among those here.
        /// </summary>
        public string CustomerNumber { get; set; }
        public string WithholdingAgentEin { get; set; }
        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        public string PayeeBankAccountNo { get; set; }
        public string AccumulatedGain { get; set; }
        public string DistributionsAmountsSection1023_06j { get; set; }
        public string CompensationInjuriesSection1031_01b { get; set; }
        public string DistributionsNonDeductibleRetirementAccts { get; set; }
        public string CompensationLiquidationCloseBusinessAct80_May30_1976 { get; set; }
        public string CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax { get; set; }
        public string RentResidentialProperty { get; set; }
        public string InterestObligationsUSA { get; set; }
        public string InterestObligationsPR { get; set; }
        public string InterestMortgage { get; set; }
        public string InterestMortgageSubjectAlternativeTax { get; set; }
        public string OtherInterest { get; set; }
        public string OtherInterestSubjectAlternativeTax { get; set; }
        public string OtherInterestNotSubjectAlternateBasicTax { get; set; }

        /// <summary>
        /// Both limited-dividend properties and DividendsPrepayment are obsolete; using them raises
        /// a build warning, but they still hold whatever is assigned.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string DividendsLimitedDividends { get; set; }

        [Obsolete("This property is obsolete for this version.")]
        public string DividendsLimitedDividendsAlternativeTax { get; set; }

        public string DividendsCooperative { get; set; }
        public string DividendsCooperativeAlternativeTax { get; set; }
        public string DividendsInternationalInsurer { get; set; }
        public string DividendsExemptBusinessesNotAlternateBasicTax { get; set; }
        public string DividendsAct142017 { get; set; }

        [Obsolete("This property is obsolete for this version.")]
        public string DividendsPrepayment { get; set; }

        public string OtherDividends { get; set; }
        public string OtherDividendsAlternateBasicTax { get; set; }
        public string OtherDividendsNotAlternateBasicTax { get; set; }
        /// <summary>
        /// DebtDischarge holds the amount as a string, while the reasons sit in the separate list
        /// below.
        /// </summary>
        public string DebtDischarge { get; set; }
        /// <summary>
        /// This list has no initializer, so it is null until the caller assigns one, and code that
        /// enumerates it has to expect null as well as an empty list.
        /// </summary>
        public List<string> DebtDischargeReasons { get; set; }
        public string OtherPayments { get; set; }
        public string OtherPaymentsAlternativeTax { get; set; }
        public string OtherPaymentsNotAlternativeTax { get; set; }
        /// <summary>
        /// Total and TotalAlternativeTax are stored strings, not sums computed here, so they agree
        /// with the lines only if the filling code makes them agree.
        /// </summary>
        public string Total { get; set; }
        public string TotalAlternativeTax { get; set; }
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }
        public string AmendedReason { get; set; }
        public string PayeeEmail { get; set; }
    }
}
