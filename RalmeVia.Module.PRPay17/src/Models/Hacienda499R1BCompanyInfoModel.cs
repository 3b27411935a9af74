/*
 * Holds the company details for the 499R1B quarterly form: override flags, identity, postal
 * address, quarterly treasury section, date printing, preparer choice and contact. The constructor
 * creates the address, quarterly section and contact, but Preparers stays null until a caller
 * assigns a list.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;


namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion
    public class Hacienda499R1BCompanyInfoModel
    {
        public Hacienda499R1BCompanyInfoModel()
        {
            PRTreasuryDepartmentQuarterlyInfo = new QuarterPRTreasuryDepartmentModel();
            PostalAddress = new AddressModel();
            Contact = new CompanyContactModel();
        }

        public bool ChangeToDefaultCompanyInformation { get; set; }

        public bool HasDifferentCompanyInformation { get; set; }
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string CommercialName { get; set; }
        public int? CompanyTypeId { get; set; }
        public string IndustrialCode { get; set; }

        /// <summary>
        /// Read-only and recomputed on every access, so it returns the current UTC time whenever it
        /// is read or serialized, never a stored value.
        /// </summary>
        public DateTime SystemDateTime
        {
            get { return DateTime.UtcNow; }
        }
        public bool AddressChange { get; set; }

        public AddressModel PostalAddress { get; set; }

        public QuarterPRTreasuryDepartmentModel PRTreasuryDepartmentQuarterlyInfo { get; set; }

        public bool PrintDateOnForms { get; set; }

        public string PreparerId { get; set; }
        public List<Preparer> Preparers { get; set; }

        public CompanyContactModel Contact { get; set; }
    }
}
