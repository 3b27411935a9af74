/*
 * Carries the company details for a 943 return: identifiers and names, change and permission
 * flags, the preparer choice, and the nested address, IRS department, third-party and contact
 * records. It is a plain container with no logic, so any agreement between the flags and the
 * nested records depends on the code that fills it.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Models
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

        /// <summary>
        /// Kept as raw text with no parsing, so any date format passes through unchanged.
        /// </summary>
        public string FinalDateYouPaidWages { get; set; }
        public bool PrintDateOnForms { get; set; }

        public AddressModel PostalAddress { get; set; }
        public QuarterIRSDepartmentModel QuarterIRSDepartment { get; set; }
        public ThirdPartyInformationModel ThirdPartyInformation { get; set; }
        public CompanyContactModel Contact { get; set; }
        public bool HasDifferentCompanyInformation { get; set; }
        public List<Preparer> Preparers { get; set; }

        public bool CompanyNameChange { get; set; }
    }
}
