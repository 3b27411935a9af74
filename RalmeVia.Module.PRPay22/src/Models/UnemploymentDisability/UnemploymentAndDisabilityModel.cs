/*
 * Holds a quarterly unemployment and disability filing with decimal amounts: company identity,
 * quarter bounds as text, filing flags, contribution, assessment and wage totals, monthly data,
 * employee lines and company information. FUTA is its one derived value, since its setter fills in
 * a default from TaxableWagesPaidUnemployment when given zero or less. The constructor creates
 * CompanyInformation and an empty Details list. Months and TotalQuarterEmployees start null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
    public class UnemploymentAndDisabilityModel
    {
        public UnemploymentAndDisabilityModel()
        {
            CompanyInformation = new UnemploymentAndDisabilityCompanyInfoModel();
            Details = new List<UnemploymentAndDisabilityDetailModel>();
        }

        public string Id { get; set; }

        public string CompanyId { get; set; }

        public string CompanyName { get; set; }

        public string EIN { get; set; }

        public string Quarter { get; set; }

        public string QuarterEnd { get; set; }

        public string QuarterStart { get; set; }

        public bool Amended { get; set; }

        public bool Submitted { get; set; }

        public bool ForceRecalc { get; set; }

        public bool PrintYourOwnCustomAtachment { get; set; }

        public bool SuplementaryReport { get; set; }

        public bool WagesSentOnMagneticMedia { get; set; }

        public decimal AmountOfCheckDisability { get; set; }

        public decimal AmountOfCheckUnemployment { get; set; }

        public decimal AmountOfCreditDisability { get; set; }

        public decimal AmountOfCreditUnemployment { get; set; }

        public decimal ContributionDueDisability { get; set; }

        public decimal ContributionDueUnemployment { get; set; }

        public decimal ContributionDue_A { get; set; }

        public decimal ContributionDue_B { get; set; }

        public decimal MonthTotal { get; set; }

        public decimal SpecialAssesmentDisability { get; set; }

        public decimal SpecialAssesmentUnemployment { get; set; }

        public decimal SpecialAssesment_A { get; set; }

        public decimal TaxableWagesPaidDisability { get; set; }

        public decimal TaxableWagesPaidUnemployment { get; set; }

        public decimal TotalEmployees { get; set; }

        public decimal TotalWages { get; set; }

        public decimal TotalWagesPaidDisability { get; set; }

        public decimal TotalWagesPaidUnemployment { get; set; }

        private decimal _futa;
        /// <summary>
        /// A positive value is stored unchanged. Zero or a negative value is replaced, at the
        /// moment of assignment, by TaxableWagesPaidUnemployment * 0.006, so 7000 gives 42.000.
        /// Because the fallback reads TaxableWagesPaidUnemployment when FUTA is set, that field
        /// must be assigned first. A deserializer that reaches FUTA earlier works from its default
        /// of 0. Later changes to TaxableWagesPaidUnemployment never update FUTA. If FUTA is never
        /// assigned it stays 0.
        /// </summary>
        public decimal FUTA
        {
            get
            {
                return _futa;
            }
            set
            {
                _futa =
                    value > 0 ? value
                              : (TaxableWagesPaidUnemployment * 0.006M);
            }
        }

        /// <summary>
        /// Newtonsoft.Json writes and reads this as the enum member's name rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public EmployeeType EmployeeType { get; set; }

        public int SelectedMonth { get; set; }

        public string EmployeeName { get; set; }

        public string FileName { get; set; }

        public string PartialWages { get; set; }

        public string SSN { get; set; }

        public string Year { get; set; }

        public MonthData[] Months { get; set; }

        public TotalEmployees[] TotalQuarterEmployees { get; set; }

        public IList<UnemploymentAndDisabilityDetailModel> Details { get; set; }

        public UnemploymentAndDisabilityCompanyInfoModel CompanyInformation { get; set; }

        public bool IsLocked { get; set; }
    }
}
