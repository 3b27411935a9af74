/*
 * Defines the edit and create data for a contractor. The two models differ only in that the edit
 * model also carries Id, IsInactive and CreatedOn. Both constructors create an empty postal
 * address, and the enum fields serialize through Json.NET as member names rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
	using System;

	public class ContractorEditModel
    {
        public ContractorEditModel()
        {
            PostalAddress = new AddressModel();
        }

        public string Id { get; set; }
        /// <summary>
        /// StringEnumConverter writes the ContractorType member name instead of its numeric value.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ContractorType ContractorTypeId { get; set; }
        /// <summary>
        /// A double, so fractional percentages are allowed, and no range is enforced here.
        /// </summary>
        public double WithholdingPercentage { get; set; }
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
        /// The flag and WaiverNumber and WaiverTypeId are set separately, so this model does not
        /// require a number or a type when the flag is true.
        /// </summary>
        public bool HasWaiverCertificate { get; set; }
        public string WaiverNumber { get; set; }
        /// <summary>
        /// Nullable, so a contractor with no waiver type serializes as null; a name is written only
        /// when a value is present.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public WaiverType? WaiverTypeId { get; set; }
        public bool HasExemptCode { get; set; }
        public string ExemptCode { get; set; }
    }

	public class ContractorNewModel
	{
		public ContractorNewModel()
		{
			PostalAddress = new AddressModel();
		}

		[JsonConverter(typeof(StringEnumConverter))]
		public ContractorType ContractorTypeId { get; set; }
		public double WithholdingPercentage { get; set; }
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
		public bool HasWaiverCertificate { get; set; }
		public string WaiverNumber { get; set; }
		[JsonConverter(typeof(StringEnumConverter))]
		public WaiverType? WaiverTypeId { get; set; }
		public bool HasExemptCode { get; set; }
		public string ExemptCode { get; set; }
	}
}
