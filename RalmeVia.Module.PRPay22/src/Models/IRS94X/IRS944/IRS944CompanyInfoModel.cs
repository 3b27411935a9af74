/*
 * Holds the company details shown on the 944 return. The last-wages date is kept internally as a
 * nullable DateTime but is exposed to callers and serializers as a string.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS944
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
        /// Setting null or empty clears the date. Any other text goes through Convert.ToDateTime,
        /// which parses with the current culture and throws FormatException on unreadable text.
        /// Reading gives null when unset, otherwise the date as yyyy-MM-dd, so any time of day is
        /// dropped.
        /// </summary>
        public string FinalDateYouPaidWages
        {
            get
            {
                if (!_finalDate.HasValue)
                {
                    return null;
                }
                return _finalDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                _finalDate = string.IsNullOrEmpty(value) ? (DateTime?) null : Convert.ToDateTime(value);
            }
        }

        public AddressModel PostalAddress { get; set; }
        public QuarterIRSDepartmentModel QuarterIRSDepartment { get; set; }
        public ThirdPartyInformationModel ThirdPartyInformation { get; set; }
        public CompanyContactModel Contact { get; set; }

        public List<RalmeVia.Module.PRPay22.Data.Entities.Preparer> Preparers { get; set; }
    }
}
