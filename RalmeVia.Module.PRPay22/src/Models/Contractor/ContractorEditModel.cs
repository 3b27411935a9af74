using RalmeVia.Module.PRPay22.Data.Enums;

using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalmeVia.Module.PRPay22.Models.Contractor
{
    /// <summary>
    /// Contractor edit form. It matches ContractorNewModel except for Id, IsInactive and CreatedOn.
    /// </summary>
    public class ContractorEditModel
    {
        /// <summary>
        /// The address is created up front so its fields can be bound without a null check.
        /// </summary>
        public ContractorEditModel()
        {
            PostalAddress = new AddressModel();
        }

        public string Id { get; set; }

        // Contractor
        [JsonConverter(typeof(StringEnumConverter))]
        public ContractorType ContractorTypeId { get; set; }

        #region GeneralSection

        /// <summary>
        /// Held as a double, unlike the decimal payroll amounts.
        /// </summary>
        public double WithholdingPercentage { get; set; }

        // If is individual, is the first part of the id.
        // If is Corporation, is null.
        public string SSN { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string SecondLastName { get; set; }

        public string CompanyName { get; set; }

        public string BankAccountNo { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public AddressModel PostalAddress { get; set; }

        public string CompanyId { get; set; }

        public string AlternateId { get; set; }

        public bool IsInactive { get; set; }

        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// True or False way is the format to
        /// send the anwsers.
        /// </summary>

        public bool HasWaiverCertificate { get; set; }

        public string WaiverNumber { get; set; }

        /// <summary>
        /// Waiver ID Can equal to Reatiring, Royalty,
        /// or Form 499 Exempt.
        /// 
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public Data.Enums.WaiverType? WaiverTypeId { get; set; }


        /// <summary>
        /// Serialized as the enum name. The same field on ContractorNewModel lacks this converter
        /// and is written as a number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public RetirementPlansAndAnnuitiesType? RetirementPlansAndAnnuitiesTypeId { get; set; }

        public bool HasExemptCode { get; set; }
        public string ExemptCode { get; set; }

        #endregion
    }

    /// <summary>
    /// Contractor creation form. It has no Id, which is assigned elsewhere.
    /// </summary>
    public class ContractorNewModel
    {
        public ContractorNewModel()
        {
            PostalAddress = new AddressModel();
        }

        // Contractor
        [JsonConverter(typeof(StringEnumConverter))]
        public ContractorType ContractorTypeId { get; set; }

        #region GeneralSection

        public double WithholdingPercentage { get; set; }

        // If is individual, is the first part of the id.
        // If is Corporation, is null.
        public string SSN { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string SecondLastName { get; set; }

        public string CompanyName { get; set; }

        public string BankAccountNo { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public AddressModel PostalAddress { get; set; }

        public string CompanyId { get; set; }

        public string AlternateId { get; set; }

        /// <summary>
        /// True or False way is the format to
        /// send the anwsers.
        /// </summary>

        public bool HasWaiverCertificate { get; set; }

        public string WaiverNumber { get; set; }

        /// <summary>
        /// Waiver ID Can equal to Reatiring, Royalty,
        /// or Form 499 Exempt.
        /// 
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public Data.Enums.WaiverType? WaiverTypeId { get; set; }

        /// <summary>
        /// Without a StringEnumConverter this is serialized as a number, unlike WaiverTypeId just
        /// above.
        /// </summary>
        public RetirementPlansAndAnnuitiesType? RetirementPlansAndAnnuitiesTypeId { get; set; }

        public bool HasExemptCode { get; set; }
        public string ExemptCode { get; set; }
        #endregion
    }
}
