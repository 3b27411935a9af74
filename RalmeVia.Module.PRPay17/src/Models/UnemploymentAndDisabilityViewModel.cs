/*
 * String-valued counterpart of UnemploymentAndDisabilityModel, with the same field names. The
 * flags, SelectedMonth, the month and employee arrays, Details and CompanyInformation keep the
 * types used in the decimal model. The constructor creates CompanyInformation and an empty Details
 * list, while Months and TotalQuarterEmployees start null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class UnemploymentAndDisabilityViewModel
    {
        public UnemploymentAndDisabilityViewModel()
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

        /// <summary>
        /// Every amount from here through FUTA is a string, so this class does no arithmetic, and
        /// any parsing or formatting belongs to the code that copies values in or out.
        /// </summary>
        public string AmountOfCheckDisability { get; set; }

        public string AmountOfCheckUnemployment { get; set; }

        public string AmountOfCreditDisability { get; set; }

        public string AmountOfCreditUnemployment { get; set; }

        public string ContributionDueDisability { get; set; }

        public string ContributionDueUnemployment { get; set; }

        public string ContributionDue_A { get; set; }

        public string ContributionDue_B { get; set; }

        public string MonthTotal { get; set; }

        public string SpecialAssesmentDisability { get; set; }

        public string SpecialAssesmentUnemployment { get; set; }

        public string SpecialAssesment_A { get; set; }

        public string TaxableWagesPaidDisability { get; set; }

        public string TaxableWagesPaidUnemployment { get; set; }

        public string TotalEmployees { get; set; }

        public string TotalWages { get; set; }

        public string TotalWagesPaidDisability { get; set; }

        public string TotalWagesPaidUnemployment { get; set; }

        /// <summary>
        /// Unlike FUTA in the decimal model, this is a plain string with no fallback, so an empty
        /// value stays empty.
        /// </summary>
        public string FUTA { get; set; }

        /// <summary>
        /// The employee type is written to and read from JSON by member name.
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

        /// <summary>
        /// Details holds the decimal detail model, the same type UnemploymentAndDisabilityModel
        /// uses, so per-employee amounts are not turned into strings here.
        /// </summary>
        public IList<UnemploymentAndDisabilityDetailModel> Details { get; set; }

        public UnemploymentAndDisabilityCompanyInfoModel CompanyInformation { get; set; }

        public bool IsLocked { get; set; }
    }
}
