/*
 * Stores a contractor as a RavenEntity: type, withholding rate, tax id, person or company name,
 * bank account, contact details, postal address, owning company id, and waiver and exemption data,
 * with no logic.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Logic.ErrorResolvers;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class Contractor : RavenEntity
    {
        /// <summary>
        /// PostalAddress is created so it is never null on a new instance; ContractorTypeId, a
        /// non-nullable enum, starts at the enum's zero value.
        /// </summary>
        public Contractor()
        {
            PostalAddress = new Address();
        }

        public ContractorType ContractorTypeId { get; set; }
        public decimal WithholdingPercentage { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string CompanyName { get; set; }
        public string BankAccountNo { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public Address PostalAddress { get; set; }
        public string CompanyId { get; set; }
        public string AlternateId { get; set; }
        public bool IsInactive { get; set; }
        public bool HasWaiverCertificate { get; set; }
        public string WaiverNumber { get; set; }
        public WaiverType? WaiverTypeId { get; set; }
        public bool HasExemptCode { get; set; }
        public string ExemptCode { get; set; }
    }
}
