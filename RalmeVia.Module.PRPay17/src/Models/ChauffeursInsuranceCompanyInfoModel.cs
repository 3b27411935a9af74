using RalmeVia.Module.PRPay16.Service.DTOs;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Company information for the company that will filter chauffeurs insurance
    /// </summary>
    public class ChauffeursInsuranceCompanyInfoModel
    {
        /// <summary>
        /// Employees is not created here and may be null.
        /// </summary>
        public ChauffeursInsuranceCompanyInfoModel()
        {
            PostalAddress = new AddressModel();
            QuarterChauffeurInsurance = new QuarterChauffeurInsuranceModel();
            Contact = new CompanyContactModel();
        }

        public bool ChangeToDefaultCompanyInformation { get; set; }
        public bool HasDifferentCompanyInformation { get; set; }
        public bool AddressChange { get; set; }
        public bool PrintDateOnForms { get; set; }
        /// <summary>
        /// Works together with PrintDateOnForms to decide whether the signature date is printed.
        /// </summary>
        public bool LeaveSignatureDateBlank { get; set; }
        
        /// <summary>
        /// Conditional Required field, just in case the model is not passed
        /// with a binding, otherwise this value will be null and will not update the model
        /// </summary>
        public string CompanyId { get; set; }
        
        public string CompanyName { get; set; }
        
        public string EIN { get; set; }

        public string CommercialName { get; set; }

        /// <summary>
        /// Company type
        /// </summary>
        public int? CompanyTypeId { get; set; }
        
        /// <summary>
        /// List of employees companies owner
        /// </summary>
        public List<EmployeeEditModel> Employees { get; set; }
        
        /// <summary>
        /// Contact information of the company owner
        /// </summary>
        public CompanyContactModel Contact { get; set; }

        /// <summary>
        /// Postal address of the company
        /// </summary>
        public AddressModel PostalAddress { get; set; }
        
        /// <summary>
        /// Quarter information of the file
        /// </summary>
        public QuarterChauffeurInsuranceModel QuarterChauffeurInsurance { get; set; }
        
        /// <summary>
        /// Gets the current date on server
        /// </summary>
        public DateTime SystemDateTime => DateTime.UtcNow;
    }
}
