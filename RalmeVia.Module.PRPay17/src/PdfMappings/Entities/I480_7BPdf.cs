/*
 * Holds one beneficiary's account statement as plain auto-properties: agent identity, beneficiary
 * and contributor details, account balance, contributions, rollovers and withheld tax. Each name
 * appears twice, as a single BeneficiaryName or ContributorName and as four split parts. The class
 * keeps no link between the two forms, so whoever fills it must set them consistently.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class I480_7BPdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public bool Deleted { get; set; }
        public DateTime? AmendedDate { get; set; }
        public string ConfirmationNumber { get; set; }
        public string WithholdingAgentEin { get; set; }
        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        public string BeneficiarySSN { get; set; }
        /// <summary>
        /// The birth date is three separate strings rather than a DateTime, so no calendar
        /// validation happens here and a partial date can be stored.
        /// </summary>
        public string BeneficiaryBirthYear { get; set; }
        public string BeneficiaryBirthMonth { get; set; }
        public string BeneficiaryBirthDay { get; set; }
        public string BeneficiaryName { get; set; }
        public Address BeneficiaryAddress { get; set; }
        public string BeneficiaryBankAccountNo { get; set; }
        public string ContributorSSN { get; set; }
        /// <summary>
        /// ContributorRelationship is free text, and nothing restricts its values.
        /// </summary>
        public string ContributorRelationship { get; set; }
        public string ContributorName { get; set; }
        public Address ContributorAddress { get; set; }
        public string TotalBalanceOfAccount { get; set; }
        /// <summary>
        /// Yearly Contributions for Section 1033.10.13
        /// </summary>
        public string ContributionsDuringTaxableYear { get; set; }
        /// <summary>
        /// Contributions from Multiple approved workers retirement systems.
        /// </summary>
        public string RolloverContributions { get; set; }
        /// <summary>
        /// Sent out to other accounts.
        /// </summary>
        public string RolloverWithdrawals { get; set; }
        /// <summary>
        /// Refunding of excessed contributions. 
        /// </summary>
        public string RefundExcessContributions { get; set; }
        /// <summary>
        /// Withheld tax is split between interest and distributions, and this class has no combined
        /// withheld field.
        /// </summary>
        public string TaxWithheldInterest { get; set; }
        public string TaxWithheldDistributions { get; set; }
        public string Contributions { get; set; }
        public string TaxableInterest { get; set; }
        public string ExemptInterest { get; set; }
        public string IncomeSourcesInPR { get; set; }
        public string IncomeSourcesOutPR { get; set; }
        /// <summary>
        /// Total is stored rather than computed from IncomeSourcesInPR, IncomeSourcesOutPR or any
        /// other field, so it matches them only if the caller makes it match.
        /// </summary>
        public string Total { get; set; }
        public string Prepaid { get; set; }
        /// <summary>
        /// The split name parts have no defaults and may be left null even when the full name is
        /// filled.
        /// </summary>
        public string BeneficiaryFirstName { get; set; }
        public string BeneficiaryMiddleName { get; set; }
        public string BeneficiaryLastName { get; set; }
        public string BeneficiarySecondLastName { get; set; }
        public string ContributorFirstName { get; set; }
        public string ContributorMiddleName { get; set; }
        public string ContributorLastName { get; set; }
        public string ContributorSecondLastName { get; set; }
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }
        public string AmendedReason { get; set; }
        public string BeneficiaryEmail { get; set; }
    }
}
