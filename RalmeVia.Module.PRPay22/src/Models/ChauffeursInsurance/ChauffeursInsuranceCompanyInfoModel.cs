/*
 * Holds the company block of a chauffeurs' insurance filing: change flags, date-printing options,
 * identification, contact, postal address, quarter data and the employee list. The constructor
 * creates the postal address, quarter model and contact so they start non-null. It does not create
 * the employee list.
 */
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.Employee;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.ChauffeursInsurance
{
    public class ChauffeursInsuranceCompanyInfoModel
    {
        public bool ChangeToDefaultCompanyInformation { get; set; }

        public bool HasDifferentCompanyInformation { get; set; }
        public bool AddressChange { get; set; }
        public bool PrintDateOnForms { get; set; }
        public bool LeaveSignatureDateBlank { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string CommercialName { get; set; }
        public int? CompanyTypeId { get; set; }
        


        /// <summary>
        /// Not created by the constructor, so it stays null until assigned, unlike PostalAddress,
        /// Contact and QuarterChauffeurInsurance.
        /// </summary>
        public List<EmployeeEditModel> Employees { get; set; }
        public CompanyContactModel Contact { get; set; }
        public AddressModel PostalAddress { get; set; }
        public QuarterChauffeurInsuranceModel QuarterChauffeurInsurance { get; set; }

        // This value is only used to show the current date, not to save
        public DateTime SystemDateTime { get { return DateTime.UtcNow; } }


        /// <summary>
        /// Only the three nested objects are created; Employees is left null.
        /// </summary>
        public ChauffeursInsuranceCompanyInfoModel()
        {
            this.PostalAddress = new AddressModel();
            this.QuarterChauffeurInsurance = new QuarterChauffeurInsuranceModel();
            this.Contact = new CompanyContactModel();
        }
    }
}
