/*
 * Holds the text and flags for one I480_7B PDF, covering the withholding agent, the beneficiary,
 * the contributor and the account amounts. Amounts, dates and identifiers are all strings, so any
 * formatting happens before they are stored and nothing here parses or totals them. The watermark,
 * amended and deleted switches are independent booleans; the class does not stop Amended and
 * Deleted from both being true.
 */
#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class I480_7BPdf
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

        /// <summary>
        /// Nullable, so null stands for no amended date; it is not tied to the Amended flag in this
        /// class.
        /// </summary>
        public DateTime? AmendedDate { get; set; }

        /// <summary>
        ///     Withholding Agent
        /// </summary>
        public string ConfirmationNumber { get; set; }

        public string WithholdingAgentEin { get; set; }
        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyEmail { get; set; }

        /// <summary>
        /// Stored as a string, so it is printed exactly as given.
        /// </summary>
        public string BeneficiarySSN { get; set; }
        /// <summary>
        /// The birth date is kept as three separate strings rather than one DateTime, so each part
        /// is filled on its own and the three are never checked against one another.
        /// </summary>
        public string BeneficiaryBirthYear { get; set; }
        public string BeneficiaryBirthMonth { get; set; }
        public string BeneficiaryBirthDay { get; set; }
        /// <summary>
        /// A whole name sits beside the four name-part fields below; both forms are kept and
        /// neither is built from the other here.
        /// </summary>
        public string BeneficiaryName { get; set; }
        public Address BeneficiaryAddress { get; set; }
        public string BeneficiaryBankAccountNo { get; set; }

        public string ContributorSSN { get; set; }
        public string ContributorRelationship { get; set; }
        public string ContributorName { get; set; }
        public Address ContributorAddress { get; set; }
        public string IndicatePurpose { get; set; }
        /// <summary>
        /// Like every amount in this class this is a string, so it must already be formatted when
        /// set.
        /// </summary>
        public string TotalBalanceOfAccount { get; set; }
        public string ContributionsDuringTaxableYear { get; set; }
        public string RolloverContributions { get; set; }
        public string RolloverWithdrawals { get; set; }
        public string RefundExcessContributions { get; set; }
        public string TaxWithheldInterest { get; set; }
        public string TaxWithheldDistributions { get; set; }
        public string Contributions { get; set; }
        public string TaxableInterest { get; set; }
        public string ExemptInterest { get; set; }
        public string IncomeSourcesInPR { get; set; }
        public string IncomeSourcesOutPR { get; set; }
        /// <summary>
        /// Not computed from the other amounts; it holds whatever string the caller supplies.
        /// </summary>
        public string Total { get; set; }
        public string Prepaid { get; set; }
        public string BeneficiaryFirstName { get; set; }
        public string BeneficiaryMiddleName { get; set; }
        public string BeneficiaryLastName { get; set; }
        public string BeneficiarySecondLastName { get; set; }
        public string ContributorFirstName { get; set; }
        public string ContributorMiddleName { get; set; }
        public string ContributorLastName { get; set; }
        public string ContributorSecondLastName { get; set; }
        /// <summary>
        /// Kept next to ControlNumberOriginal, so an amended form can show both numbers.
        /// </summary>
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }
        public string BeneficiaryEmail { get; set; }
    }
}
