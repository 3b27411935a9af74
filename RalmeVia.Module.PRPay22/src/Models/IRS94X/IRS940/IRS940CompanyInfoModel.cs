/*
 * Holds the company identity, address, contact, preparer and third-party details shown with a 940
 * return, mostly as flat strings and flags. The constructor creates the postal address, IRS
 * department and third-party objects so callers can set their fields at once. Contact and
 * Preparers start as null and must be assigned before use.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS940
{
    public class IRS940CompanyInfoModel
    {
        public string EIN { get; set; }
        public string CompanyName { get; set; }
        public string CommercialName { get; set; }
        public bool AddressChange { get; set; }
        public bool ChangeToDefaultCompanyInformation { get; set; }
        public bool HasDifferentCompanyInformation { get; set; }
        public bool CompanyNameChange { get; set; }
        public bool PrintDateOnForms { get; set; }
        public bool PermitThirdParty { get; set; }
        /// <summary>
        /// Nullable, so a return can carry no company type at all instead of a default of zero.
        /// </summary>
        public int? CompanyTypeId { get; set; }
        public string PreparerId { get; set; }
        public AddressModel PostalAddress { get; set; }
        public List<RalmeVia.Module.PRPay22.Data.Entities.Preparer> Preparers { get; set; }
        public QuarterIRSDepartmentModel QuarterIRSDepartment { get; set; }
        public ThirdPartyInformationModel ThirdPartyInformation { get; set; }
        public CompanyContactModel Contact { get; set; }

        public IRS940CompanyInfoModel()
        {
            this.ThirdPartyInformation = new ThirdPartyInformationModel();
            this.QuarterIRSDepartment = new QuarterIRSDepartmentModel();
            this.PostalAddress = new AddressModel();
        }
    }
}
