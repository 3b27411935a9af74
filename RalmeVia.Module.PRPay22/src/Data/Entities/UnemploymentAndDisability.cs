/*
 * Stores a company's quarterly unemployment and disability report. It holds per-employee Details,
 * daily Months amounts, per-month employee counts, company information and the Sinot part. Wages,
 * contributions, special assessments, checks and credits come in disability and unemployment
 * pairs. The constructor creates the company info, the Sinot part and three zeroed monthly counts;
 * Details and Months stay null until assigned. TotalEmployees is a small class holding one month's
 * count.
 */
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class UnemploymentAndDisability : RavenEntity
    {
        public UnemploymentAndDisability()
        {
            CompanyInformation = new UnemploymentAndDisabilityCompanyInfo();
            Sinot = new UnemploymentAndDisabilitySinot();
            // The three counts are numbered 0 to 2, the same numbering that
            // Hacienda499R1BPart3.Initialize gives its MonthData entries, and each Total starts at
            // zero.
            TotalQuarterEmployees = new[]
            {
                new TotalEmployees
                {
                    Number = 0,
                    Total = 0
                },
                new TotalEmployees
                {
                    Number = 1,
                    Total = 0
                },
                new TotalEmployees
                {
                    Number = 2,
                    Total = 0
                }
            };
        }

        public string CompanyId { get; set; }
        public int Quarter { get; set; }
        /// <summary>
        /// QuarterStart and QuarterEnd are strings here, unlike the DateTime pair on
        /// Hacienda499R1B, so no date format is enforced.
        /// </summary>
        public string QuarterEnd { get; set; }
        public string QuarterStart { get; set; }
        public int Year { get; set; }
        public bool Amended { get; set; }
        public bool Submitted { get; set; }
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
        public decimal FUTA { get; set; }

        public decimal MonthTotal { get; set; }

        public decimal SpecialAssesmentDisability { get; set; }
        public decimal SpecialAssesmentUnemployment { get; set; }
        public decimal SpecialAssesment_A { get; set; }
        public decimal TaxableWagesPaidDisability { get; set; }
        public decimal TaxableWagesPaidUnemployment { get; set; }
        public decimal Tips { get; set; }
        /// <summary>
        /// This int property shares its name with the TotalEmployees class below. In a new
        /// expression the name is looked up as a type, so the constructor still builds
        /// TotalEmployees objects.
        /// </summary>
        public int TotalEmployees { get; set; }
        public decimal TotalWagesPaidDisability { get; set; }
        public decimal TotalWagesPaidUnemployment { get; set; }
        /// <summary>
        /// The ManualEdited flags are plain booleans; nothing in this class acts on them.
        /// </summary>
        public bool ManualEditedTotalWagesPaidUnemployment { get; set; }
        public bool ManualEditedNonTaxableWages { get; set; }
        public bool ManualEditedTaxableWages { get; set; }
        public EmployeeType EmployeeType { get; set; }

        public string FileName { get; set; }
        /// <summary>
        /// Details is not created by the constructor, so it is null on a new report.
        /// </summary>
        public IList<UnemploymentAndDisabilityDetail> Details { get; set; }
        public MonthData[] Months { get; set; }
        public TotalEmployees[] TotalQuarterEmployees { get; set; }
        public UnemploymentAndDisabilityCompanyInfo CompanyInformation { get; set; }
        public UnemploymentAndDisabilitySinot Sinot { get; set; }
    }

    /// <summary>
    /// One month's employee count; the constructor above sets Number to 0, 1 or 2.
    /// </summary>
    public class TotalEmployees
    {
        public int Total { get; set; }
        public int Number { get; set; }
    }
}
