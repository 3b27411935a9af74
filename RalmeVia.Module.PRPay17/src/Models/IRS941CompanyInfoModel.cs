/*
 * Gathers company identity, postal address, preparers, IRS department, third-party and contact
 * details for the IRS941 form, with flags for name, address and default-information changes.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS941CompanyInfoModel
    {
        /// <summary>
        /// Creates the address, IRS department and third-party objects up front so callers can set
        /// their fields without null checks; Contact and Preparers are not created here and stay
        /// null until assigned.
        /// </summary>
        public IRS941CompanyInfoModel()
        {
            ThirdPartyInformation = new ThirdPartyInformationModel();
            QuarterIRSDepartment = new QuarterIRSDepartmentModel();
            PostalAddress = new AddressModel();
        }

        public string EIN { get; set; } // Employer Identification Number

        public string CompanyName { get; set; }
        public string CommercialName { get; set; }
        public bool AddressChange { get; set; }
        public bool ChangeToDefaultCompanyInformation { get; set; }
        public bool HasDifferentCompanyInformation { get; set; }
        public bool CompanyNameChange { get; set; }
        public bool PrintDateOnForms { get; set; }
        public bool PermitThirdParty { get; set; }
        public int? CompanyTypeId { get; set; }
        public string PreparerId { get; set; }

        public AddressModel PostalAddress { get; set; }
        public List<Preparer> Preparers { get; set; }
        public QuarterIRSDepartmentModel QuarterIRSDepartment { get; set; }
        public ThirdPartyInformationModel ThirdPartyInformation { get; set; }
        public CompanyContactModel Contact { get; set; }

        /// <summary>
        /// Computed from DateTime.UtcNow on every read, with no setter and no stored value, so two
        /// reads can return different times.
        /// </summary>
        public DateTime SystemDateTime { get { return DateTime.UtcNow; } }
    }
}
