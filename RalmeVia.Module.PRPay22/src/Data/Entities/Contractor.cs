/*
 * Defines the stored contractor record: identity, tax and bank details, waiver and exemption
 * settings, and a link to a company through the string CompanyId. ContractorTypeId is a
 * non-nullable enum, so a new contractor holds its zero value, while WaiverTypeId and
 * RetirementPlansAndAnnuitiesTypeId are nullable and start null.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    [Serializable]
    public class Contractor : RavenEntity
    {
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
        public RetirementPlansAndAnnuitiesType? RetirementPlansAndAnnuitiesTypeId { get; set; }
        public bool HasExemptCode { get; set; }
        public string ExemptCode { get; set; }

        /// <summary>
        /// Creates only PostalAddress, so that address is non-null on a new contractor. Every
        /// string starts null and WithholdingPercentage starts at 0.
        /// </summary>
        public Contractor()
        {
            PostalAddress = new Address();
        }
    }
}
