/*
 * Holds the values for an I480_7 PDF: watermark, amendment and deletion flags, a confirmation
 * number, withholding agent and payee identity with addresses, the IRA number, a long run of
 * income and withholding amounts, control numbers and contact email. Every amount, subtotal and
 * total is a plain string assigned from outside. The class never parses, checks or sums these
 * values, so their format and arithmetic are fixed before assignment.
 */
using System;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class I480_7Pdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// Null when no amended date has been given; nothing here ties it to the Amended flag.
        /// </summary>
        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        public string WithholdingAgentEin { get; set; }
        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }

        /// <summary>
        /// The payee is identified by SSN, while the withholding agent above is identified by EIN.
        /// </summary>
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        public string PayeeBankAccountNo { get; set; }

        public string IRANumber { get; set; }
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
        /// This subtotal is stored, not computed, so whoever fills it must keep it in line with the
        /// three government pensioner amounts above it.
        /// </summary>
        public string GovernmentPensionersSubtotal { get; set; }
        public string Contributions { get; set; }
        public string VoluntaryContributions { get; set; }
        public string ExemptInterest { get; set; }
        public string InterestFinancialInstitution { get; set; }
        public string IncomeWithinPR { get; set; }
        public string OtherIncome { get; set; }
        public string Prepaid10PctSection1081_06 { get; set; }
        public string Prepaid5PctSection1081_06 { get; set; }
        public string Prepaid8PctSection1023_23 { get; set; }
        /// <summary>
        /// Stored as given; nothing in the class adds the amounts above to check this total.
        /// </summary>
        public string Total { get; set; }

        public string ControlNumber { get; set; }
        /// <summary>
        /// Kept next to ControlNumber so an amended form can show both the current and the original
        /// control number.
        /// </summary>
        public string ControlNumberOriginal { get; set; }
        public string AmendedReason { get; set; }
        public string PayeeEmail { get; set; }
        public string EconomicEmergencyTaxableAmount { get; set; }
        public string EconomicEmergencyExemptAmount { get; set; }
        public string EconomicEmergencyExemptInterest { get; set; }
        /// <summary>
        /// Like the other subtotals, this string is set directly and is not derived from the three
        /// economic emergency amounts.
        /// </summary>
        public string EconomicEmergencySubtotal { get; set; }
    }
}
