/*
 * Holds the text, enums and flags for one I480_7 PDF, covering the withholding agent, the payee
 * and the account, withholding, pensioner and economic emergency amounts. Amounts are strings and
 * are never summed here, so subtotals and Total must be worked out before they are stored.
 * IndicatePurpose is a required enum while the retirement plan type is nullable, so only the
 * latter can stand for no selection.
 */
#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class I480_7Pdf
    {
        /// <summary>
        ///     Indicates if the watermark should be printed in the final pdf
        /// </summary>
        public bool PrintWatermark { get; set; }

        /// <summary>
        ///     Whether the amended section should show
        /// </summary>
        public bool Amended { get; set; }

        /// <summary>
        ///     Whether the deleted section should show (for deleting forms)
        /// </summary>
        public bool Deleted { get; set; }

        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        /// <summary>
        ///     Withholding Agent
        /// </summary>
        public string WithholdingAgentEin { get; set; }

        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyEmail { get; set; }

        /// <summary>
        ///     Indicate Purpose
        /// </summary>
        public IndicatePurpose IndicatePurpose { get; set; }

        /// <summary>
        ///     Retirement Plans
        /// </summary>
        public RetirementPlansAndAnnuitiesType? RetirementPlansAndAnnuitiesTypeId { get; set; }

        /// <summary>
        /// A plain flag; nothing here links it to IndicatePurpose or the plan type.
        /// </summary>
        public bool FirstPrincipalResidence { get; set; }
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        public string PayeeBankAccountNo { get; set; }

        public string IRANumber { get; set; }
        /// <summary>
        /// Like every amount below, this is a string that the caller formats before storing.
        /// </summary>
        public string TotalBalanceBeginningYear { get; set; }
        public string ContributionsTaxableYear { get; set; }
        public string RolloverContributions { get; set; }
        public string RolloverWithdrawals { get; set; }
        public string RefundExcessContributions { get; set; }
        public string PenaltyWithheld { get; set; }
        public string TaxWithheldFromInterest { get; set; }
        public string TaxWithheldIncomeFromSourcesWithinPuertoRico { get; set; }
        public string TaxWithheldIncomeFromGovernmentPensioners { get; set; }
        public string TaxWithheldSourceNonResidents { get; set; }
        public string TaxWithheldEconomicEmergency { get; set; }
        public string GovernmentPensionersContributions { get; set; }
        public string GovernmentPensionersElegibleInterest { get; set; }
        public string GovernmentPensionersOtherIncome { get; set; }
        /// <summary>
        /// Not computed from the three government pensioner amounts above; the caller supplies it.
        /// </summary>
        public string GovernmentPensionersSubtotal { get; set; }
        public string Contributions { get; set; }
        public string VoluntaryContributions { get; set; }
        public string ExemptInterest { get; set; }
        public string InterestFinancialInstitution { get; set; }
        public string IncomeWithinPR { get; set; }
        public string OtherIncome { get; set; }
        /// <summary>
        /// Each prepaid rate has its own string property; none of them is derived from another.
        /// </summary>
        public string Prepaid10PctSection1081_06 { get; set; }
        public string Prepaid5PctSection1081_06 { get; set; }
        public string Prepaid8PctSection1023_23 { get; set; }
        /// <summary>
        /// Holds whatever string is assigned; the class does not add up the lines to produce it.
        /// </summary>
        public string Total { get; set; }
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }
        public string PayeeEmail { get; set; }
        /// <summary>
        /// The economic emergency amounts are independent strings, and EconomicEmergencySubtotal is
        /// not worked out from them here.
        /// </summary>
        public string EconomicEmergencyTaxableAmount { get; set; }
        public string EconomicEmergencyExemptAmount { get; set; }
        public string EconomicEmergencyExemptInterest { get; set; }
        public string EconomicEmergencySubtotal { get; set; }
    }
}
