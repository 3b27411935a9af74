/*
 * Flat row describing one contractor for a list report. It holds company identifiers, the
 * contractor's identity and name parts, contact data, a postal address split into fields,
 * withholding, bank account and status flags, all as plain settable properties.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class ContractorListReportModel
    {
        public string EIN { get; set; }

        public string CompanyName { get; set; }

        public string CompanyId { get; set; }

        public string ContractorCompanyName { get; set; }

        public string ContractorType { get; set; }

        public string SSN { get; set; }

        public string AlternateId { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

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
        /// The withholding percentage is kept as text, so callers parse it before any arithmetic
        /// and must handle empty or null values.
        /// </summary>
        public string WithholdingPercentage { get; set; }

        public string BankAccount { get; set; }

        public bool IsInactive { get; set; }

        public bool HasWaiverCertificate { get; set; }
    }
}
