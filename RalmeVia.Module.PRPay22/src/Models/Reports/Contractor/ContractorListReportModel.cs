/*
 * Holds one contractor's row for a contractor list report: company identifiers, the contractor's
 * name, contact details and postal address, payment settings, and waiver and exemption flags. It
 * has no logic, so every value is whatever the code that fills it assigns.
 */
namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class ContractorListReportModel
    {
        public string EIN { get;set; }
        public string CompanyName { get; set; }
        public string CompanyId { get; set; }
        public string ContractorCompanyName { get; set; }
        public string ContractorType { get; set; }
        public string SSN { get; set; }
        public string AlternateId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get;set; }
        public string LastName { get;set; }
        public string SecondLastName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }

        public string PostalAddressStreet { get; set; }
        public string PostalAddressUrbanization { get; set; }
        public string PostalAddressCity { get; set; }
        public string PostalAddressState { get; set; }
        public string PostalAddressZip { get; set; }
        public string PostalAddressCountry { get; set; }


        /// <summary>
        /// Kept as text rather than a number, so any calculation on it has to parse it first.
        /// </summary>
        public string WithholdingPercentage { get; set; }
        public string BankAccount { get; set; }

        public bool IsInactive { get; set; }

        /// <summary>
        /// Set apart from WaiverTypeId and WaiverNumber, and nothing here keeps them in step; true
        /// with a null WaiverNumber is allowed.
        /// </summary>
        public bool HasWaiverCertificate { get; set; }
        public string WaiverTypeId { get; set; }
        public string WaiverNumber { get; set; }

        public string RetirementPlansAndAnnuitiesTypeId { get; set; }

        public string ExemptCode { get; set; }
        /// <summary>
        /// Independent of ExemptCode, so it can be false while ExemptCode holds text.
        /// </summary>
        public bool HasExemptCode { get; set; }
    }
}
