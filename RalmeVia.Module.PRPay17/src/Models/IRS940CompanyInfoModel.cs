/*
 * Company details attached to a 940 return: names, EIN, change and printing flags, an optional
 * company type id, the chosen preparer id with the list of preparers, and nested address,
 * department, third-party and contact models.
 */
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS940CompanyInfoModel
    {
        public string EIN { get; set; }
        public string CompanyName { get; set; }
        public string CommercialName { get; set; }
        public bool AddressChange { get; set; } = false;
        public bool ChangeToDefaultCompanyInformation { get; set; } = false;
        public bool HasDifferentCompanyInformation { get; set; } = false;
        public bool CompanyNameChange { get; set; } = false;
        public bool PrintDateOnForms { get; set; } = false;
        public bool PermitThirdParty { get; set; }
        public int? CompanyTypeId { get; set; } = null;
        public string PreparerId { get; set; }
        public AddressModel PostalAddress { get; set; }
        public List<Preparer> Preparers { get; set; }
        public QuarterIRSDepartmentModel QuarterIRSDepartment { get; set; }
        public ThirdPartyInformationModel ThirdPartyInformation { get; set; }
        public CompanyContactModel Contact { get; set; }
        /// <summary>
        /// Creates the third-party, department and address objects so callers can set their fields
        /// at once; Contact, Preparers and the string fields still start null.
        /// </summary>
        public IRS940CompanyInfoModel()
        {
            ThirdPartyInformation = new ThirdPartyInformationModel();
            QuarterIRSDepartment = new QuarterIRSDepartmentModel();
            PostalAddress = new AddressModel();
        }
    }
}
