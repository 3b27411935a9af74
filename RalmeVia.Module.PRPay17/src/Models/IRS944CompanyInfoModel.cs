/*
 * Company details for a 944 return, with the same fields as the 943 version except that the final
 * wage date is kept as a parsed date and exposed as text.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS944CompanyInfoModel
    {
        private DateTime? _finalDate;

        public string EIN { get; set; }
        public string CompanyName { get; set; }
        public string CommercialName { get; set; }

        public string PreparerId { get; set; }
        public int? CompanyTypeId { get; set; }

        public bool PermitThirdParty { get; set; }
        public bool PrintDateOnForms { get; set; }
        
        public bool CompanyNameChange { get; set; }
        public bool AddressChange { get; set; }
        public bool HasDifferentCompanyInformation { get; set; }

        /// <summary>
        /// Reading returns the stored date as yyyy-MM-dd, or null. Writing null or empty clears it,
        /// and any other text goes through Convert.ToDateTime with the current culture, which
        /// throws on unparsable input. Under en-US, '3/15/2021' reads back as '2021-03-15', and any
        /// time part is dropped.
        /// </summary>
        public string FinalDateYouPaidWages
        {
            get { return _finalDate == null ? null : _finalDate.Value.ToString("yyyy-MM-dd" ); }
            set { _finalDate = string.IsNullOrEmpty(value) ? (DateTime?)null : Convert.ToDateTime(value); }
        }

        public AddressModel PostalAddress { get; set; }
        public QuarterIRSDepartmentModel QuarterIRSDepartment { get; set; }
        public ThirdPartyInformationModel ThirdPartyInformation { get; set; }
        public CompanyContactModel Contact { get; set; }

        public List<Preparer> Preparers { get; set; }
    }
}
