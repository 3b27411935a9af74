/*
 * Top-level model for the unemployment and disability screen. It carries form identity, quarter
 * and year, company, submit and reset flags, the employee type, company information and the form
 * pages.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
    public class UnemploymentAndDisabilityUIModel
    {
        /// <summary>
        /// CompanyInformation is created here so it is never null on a new instance. Form gets
        /// exactly two slots, and both hold null until they are filled.
        /// </summary>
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
