/*
 * Carries the state of the unemployment and disability screen: form id, quarter and year, company,
 * submission and reset flags, employee type, company information and the forms. The constructor
 * sizes Form to exactly two slots, but each slot holds null until a caller assigns a view model.
 */
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models 
{
    #region Using Directives

    #endregion

    public class UnemploymentAndDisabilityUIModel
    {
        public UnemploymentAndDisabilityUIModel()
        {
            
            CompanyInformation = new UnemploymentAndDisabilityCompanyInfoModel();
            Form = new UnemploymentAndDisabilityViewModel[2];
        }
        public string FormId { get; set; }

        public bool IsChangingQuarter { get; set; }

        public int Quarter { get; set; }

        public int Year { get; set; }

        public string CompanyId { get; set; }

        public bool Submitted { get; set; }

        public bool ResetEmployees { get; set; }

        public EmployeeType EmployeeType { get; set; }

        public UnemploymentAndDisabilityCompanyInfoModel CompanyInformation { get; set; }

        public UnemploymentAndDisabilityViewModel[] Form { get; set; }
    }
}
