/*
 * Holds a company's identity, postal address, contact, preparer list and third-party and IRS
 * department details for a quarterly filing. The constructor creates the third-party, IRS
 * department and postal address objects up front so they start out non-null. Preparers and Contact
 * stay null until assigned.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS941
{
    public class IRS941CompanyInfoModel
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
        public int? CompanyTypeId { get; set; }
        public string PreparerId { get; set; }
        public AddressModel PostalAddress { get; set; }
        public List<RalmeVia.Module.PRPay22.Data.Entities.Preparer> Preparers { get; set; }
        public QuarterIRSDepartmentModel QuarterIRSDepartment { get; set; }
        public ThirdPartyInformationModel ThirdPartyInformation { get; set; }
        public CompanyContactModel Contact { get; set; }
        /// <summary>
        /// Nothing is stored here. Every read returns the current UTC clock, so two reads differ,
        /// and a serializer records the time at which it serialized.
        /// </summary>
        public DateTime SystemDateTime { get { return DateTime.UtcNow; } }

        public IRS941CompanyInfoModel()
        {
            ThirdPartyInformation = new ThirdPartyInformationModel();
            QuarterIRSDepartment = new QuarterIRSDepartmentModel();
            PostalAddress = new AddressModel();
        }
    }
}
