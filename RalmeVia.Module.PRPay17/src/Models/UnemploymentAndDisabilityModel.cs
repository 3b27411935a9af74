/*
 * Holds one unemployment and disability quarterly report in decimal form. It covers company
 * identity, quarter and year, report options, and the check, credit, contribution and special
 * assessment amounts. It also holds wage totals, month data, employee counts, FUTA, per-employee
 * details and company information. The constructor creates CompanyInformation and an empty Details
 * list, while Months and TotalQuarterEmployees stay null until assigned.
 * UnemploymentAndDisabilityViewModel carries the same amounts as strings.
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
    public class UnemploymentAndDisabilityModel
    {
        /// <summary>
        /// Backing value for FUTA; it changes only through the FUTA setter and stays zero if FUTA
        /// is never assigned.
        /// </summary>
        private decimal _futa;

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
        /// A positive value is stored as given. Zero or a negative value is replaced by
        /// TaxableWagesPaidUnemployment times .006, using the wages as they stand at that moment.
        /// With 10000 in taxable wages, assigning 0 stores 60.000. Set TaxableWagesPaidUnemployment
        /// first, because the getter never recalculates and a later change to the wages leaves FUTA
        /// unchanged.
        /// </summary>
        public decimal FUTA
        {
            get { return _futa; }
            set { _futa = value > 0 ? value : TaxableWagesPaidUnemployment * .006m; }
        }

        public IList<UnemploymentAndDisabilityDetailModel> Details { get; set; }

        public UnemploymentAndDisabilityCompanyInfoModel CompanyInformation { get; set; }

        public bool IsLocked { get; set; }
    }
}
