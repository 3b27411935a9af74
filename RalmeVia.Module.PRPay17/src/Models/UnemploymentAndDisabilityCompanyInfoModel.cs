/*
 * Holds the company details for the unemployment and disability quarterly report. These are
 * override and address-change flags, signature and print-date options, identity, postal address,
 * the agricultural and regular account sections, contact, and change in employer condition. The
 * constructor creates the address, both account sections and the contact, so none is null after
 * construction.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class UnemploymentAndDisabilityCompanyInfoModel
    {
        public UnemploymentAndDisabilityCompanyInfoModel()
        {
            QuarterAgricultureUnemploymentDisability = new AgricultureUnemploymentDisabilityModel();
            QuarterRegularUnemploymentDisability = new RegularUnemploymentDisabilityModel();
            PostalAddress = new AddressModel();
            Contact = new CompanyContactModel();
        }

        public bool HasDifferentCompanyInformation { get; set; }
        public bool AddressChange { get; set; }
        public bool LeaveSignatureDateBlank { get; set; }
        public bool PrintDateOnForms { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        /// <summary>
        /// Recomputed on every read, so it gives the current UTC time rather than a stored value.
        /// </summary>
        public DateTime SystemDateTime { get { return DateTime.UtcNow; } }

        public AddressModel PostalAddress { get; set; }

        public AgricultureUnemploymentDisabilityModel QuarterAgricultureUnemploymentDisability { get; set; }

        public RegularUnemploymentDisabilityModel QuarterRegularUnemploymentDisability { get; set; }

        public CompanyContactModel Contact { get; set; }

        public EmployerCondition ChangeInEmployerCondition { get; set; }
    }
}
