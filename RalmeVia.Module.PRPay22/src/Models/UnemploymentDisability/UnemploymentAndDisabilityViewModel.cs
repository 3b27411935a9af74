/*
 * Holds the editable view of a quarterly unemployment and disability filing. It has the same
 * fields as UnemploymentAndDisabilityModel, but every amount, FUTA included, is a string. It adds
 * flags that record which wage totals the user edited by hand, plus a Sinot section. Because
 * amounts are text, nothing here checks that they are numbers, and FUTA has no computed fallback.
 * The constructor creates CompanyInformation and an empty Details list, while Months,
 * TotalQuarterEmployees and Sinot start null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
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
        /// To know if the user edited TotalWagesPaidUnemployment
        /// manually (checkbox is activated), so when altering
        /// the Wages section change the value of TotalWagesPaidUnemployment
        /// with the values on the section wages, and if not, the system
        /// should not change the value of TotalWagesPaidUnemployment.
        /// </summary>
        public bool ManualEditedTotalWagesPaidUnemployment { get; set; }

        /// <summary>
        /// Like the flag above, these two mark hand edits, here to the non-taxable and taxable wage
        /// figures, and this model only carries them.
        /// </summary>
        public bool ManualEditedNonTaxableWages { get; set; }

        public bool ManualEditedTaxableWages { get; set; }

        /// <summary>
        /// Unlike FUTA on UnemploymentAndDisabilityModel, this is stored as given. Zero, empty or
        /// missing text is not replaced by a computed amount here.
        /// </summary>
        public string FUTA { get; set; }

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

        /// <summary>
        /// Sinot is not created by the constructor, so it stays null until a caller or deserializer
        /// assigns it.
        /// </summary>
        public UnemploymentAndDisabilitySinotModel Sinot { get; set; }

        public bool IsLocked { get; set; }
    }
}
