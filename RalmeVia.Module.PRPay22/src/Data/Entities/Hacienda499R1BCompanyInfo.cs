/*
 * Company details carried on a Hacienda499R1B return, from identity and postal address to contact,
 * preparer and final or temporary closing flags.
 */
using RalmeVia.Data;


namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class Hacienda499R1BCompanyInfo
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string CommercialName { get; set; }
        /// <summary>
        /// Nullable, so an unset type stays apart from any real id.
        /// </summary>
        public int? CompanyTypeId { get; set; }
        public string NAICSCodeId { get; set; }
        public bool AddressChange { get; set; }
        public Address PostalAddress { get; set; }
        public QuarterPRTreasuryDepartment PRTreasuryDepartmentQuarterlyInfo { get; set; }
        /// <summary>
        /// Holds an id string, not the Preparer object.
        /// </summary>
        public string PreparerId { get; set; }
        public bool PrintDateOnForms { get; set; }
        public CompanyContact Contact { get; set; }
        public bool FinalReturn { get; set; }
        public bool Temporarily { get; set; }
        /// <summary>
        /// These three dates are independent of FinalReturn and Temporarily; nothing here clears
        /// them when those flags are false.
        /// </summary>
        public System.DateTime? FinalReturnFinalDate { get; set; }
        public System.DateTime? TemporarilyFinalDate { get; set; }
        public System.DateTime? TemporarilyEstimatedDate { get; set; }

    }
}
