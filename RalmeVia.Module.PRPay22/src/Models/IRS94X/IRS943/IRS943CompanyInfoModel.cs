/*
 * Company identity, address, contact, preparer and third-party details carried with a 943 return.
 * There is no constructor, so every nested object, including PostalAddress, QuarterIRSDepartment
 * and ThirdPartyInformation, starts as null and must be assigned before its fields are set. The
 * 940 company model, by contrast, creates three of them.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943CompanyInfoModel 
    {
        public string EIN { get; set; }
        public string CompanyName { get; set; }
        public string CommercialName { get; set; }
        public int? CompanyTypeId { get; set; }
        public bool AddressChange { get; set; }
        public bool PermitThirdParty { get; set; }
        public string PreparerId { get; set; }
        public string FinalDateYouPaidWages { get; set; }
        public bool PrintDateOnForms { get; set; }

        public AddressModel PostalAddress { get; set; }
        public QuarterIRSDepartmentModel QuarterIRSDepartment { get; set; }
        public ThirdPartyInformationModel ThirdPartyInformation { get; set; }
        public CompanyContactModel Contact { get; set; }
        public bool HasDifferentCompanyInformation { get; set; }
        public List<Data.Entities.Preparer> Preparers { get; set; }

        public bool CompanyNameChange { get; set; }

    }
}
