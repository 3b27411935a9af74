/*
 * Holds the company details that go with an unemployment and disability filing: flags for form
 * output and address changes, the company's name, EIN and postal address, its contact, and both
 * the agricultural and regular rate records. The constructor creates the address, the contact and
 * both rate records, so a new instance never has those null.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Company;
using System;

namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
    public class UnemploymentAndDisabilityCompanyInfoModel
    {
        public bool HasDifferentCompanyInformation { get; set; }
        public bool AddressChange { get; set; }
        public bool LeaveSignatureDateBlank { get; set; }
        public bool PrintDateOnForms { get; set; }

        public string CompanyId { get; set; }

        public string CompanyName { get; set; }

        public string EIN { get; set; }

        /// <summary>
        /// Computed on every read from DateTime.UtcNow and has no setter. Serializing this model
        /// therefore writes the UTC time at which it was serialized, not a stored value.
        /// </summary>
        public DateTime SystemDateTime { get { return DateTime.UtcNow; } }

        public AddressModel PostalAddress { get; set; }

        public AgricultureUnemploymentDisabilityModel QuarterAgricultureUnemploymentDisability { get; set; }

        public RegularUnemploymentDisabilityModel QuarterRegularUnemploymentDisability { get; set; }

        public CompanyContactModel Contact { get; set; }

        public EmployerCondition ChangeInEmployerCondition { get; set; }

        public UnemploymentAndDisabilityCompanyInfoModel()
        {
            QuarterAgricultureUnemploymentDisability = new AgricultureUnemploymentDisabilityModel();
            QuarterRegularUnemploymentDisability = new RegularUnemploymentDisabilityModel();
            PostalAddress = new AddressModel();
            Contact = new CompanyContactModel();
        }
    }
}
