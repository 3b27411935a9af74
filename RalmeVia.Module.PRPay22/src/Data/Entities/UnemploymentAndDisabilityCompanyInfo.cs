/*
 * Company details for the unemployment and disability report, holding a regular and an
 * agricultural rate record plus the change in employer condition.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class UnemploymentAndDisabilityCompanyInfo
    {
        public bool AddressChange { get; set; }
        public bool LeaveSignatureDateBlank { get; set; }
        public bool PrintDateOnForms { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public Address PostalAddress { get; set; }
        public RegularUnemploymentDisability QuarterRegularUnemploymentDisability { get; set; }
        /// <summary>
        /// Both rate records can be set at once; nothing here picks one based on the report's
        /// EmployeeType.
        /// </summary>
        public AgricultureUnemploymentDisability QuarterAgricultureUnemploymentDisability { get; set; }
        public CompanyContact Contact { get; set; }
        public EmployerCondition ChangeInEmployerCondition { get; set; }
    }
}
