/*
 * Stores one company's quarterly unemployment and disability return, with per-employee details,
 * monthly amounts and employee counts. The constructor creates empty company information and three
 * employee-count entries numbered 0 to 2 with zero totals; Details and Months start null. Most
 * amounts come in Disability and Unemployment pairs and are stored as given rather than computed
 * here. Unlike the withholding return, the quarter's start and end are kept as strings.
 */
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class UnemploymentAndDisability : RavenEntity
    {

        public UnemploymentAndDisability()
        {
            CompanyInformation = new UnemploymentAndDisabilityCompanyInfo();
            // Uses the same 0 to 2 numbering that Hacienda499R1BPart3.Initialize gives to
            // MonthData.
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
        /// Start and end are plain strings, and this class does not derive them from Quarter or
        /// Year.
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
        /// This int property shares its name with the TotalEmployees class. C# resolves the name to
        /// the class in type positions, such as new TotalEmployees in the constructor, so both can
        /// coexist.
        /// </summary>
        public int TotalEmployees { get; set; }

        public decimal TotalWagesPaidDisability { get; set; }

        public decimal TotalWagesPaidUnemployment { get; set; }

        public EmployeeType EmployeeType { get; set; }

        public string FileName { get; set; }

        public IList<UnemploymentAndDisabilityDetail> Details { get; set; }

        public MonthData[] Months { get; set; }

        public TotalEmployees[] TotalQuarterEmployees { get; set; }

        public UnemploymentAndDisabilityCompanyInfo CompanyInformation { get; set; }

    }

    #region Models

    /// <summary>
    /// Company details for the return, with separate regular and agricultural account settings.
    /// </summary>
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
        public AgricultureUnemploymentDisability QuarterAgricultureUnemploymentDisability { get; set; }
        public CompanyContact Contact { get; set; }
        public EmployerCondition ChangeInEmployerCondition { get; set; }
    }

    public class RegularUnemploymentDisability
    {
        public string AccountNo { get; set; }
        /// <summary>
        /// Rates are stored as decimals with no fixed scale, and nothing here checks their range.
        /// </summary>
        public decimal DisabilityPercentage { get; set; }
        public decimal SpecialAssessmentPercentage { get; set; }
        public decimal UnemploymentPercentage { get; set; }
        public bool HasPrivateDisabilityPlan { get; set; }
        public string InsurancePolicyNo { get; set; }
    }

    public class AgricultureUnemploymentDisability
    {
        public string AccountNo { get; set; }
        public decimal UnemploymentPercentage { get; set; }
        public decimal SpecialAssessmentPercentage { get; set; }
    }

    /// <summary>
    /// Number is the 0 to 2 position that the constructor assigns.
    /// </summary>
    public class TotalEmployees
    {
        public int Total { get; set; }
        public int Number { get; set; }
    }


    /// <summary>
    /// One employee row. EmployeeName is stored separately from the name parts, and PartialWages is
    /// text rather than a number.
    /// </summary>
    public class UnemploymentAndDisabilityDetail
    {
        public decimal Disability { get; set; }

        public decimal TaxableWages { get; set; }

        public decimal TotalWages { get; set; }

        public decimal Unemployment { get; set; }
        public ChauffeurType ChauffeurType { get; set; }
        public string PartialWages { get; set; }
        public string SSN { get; set; }
        public string EmployeeName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string SecondLastName { get; set; }
        public bool IsInactive { get; set; }

    }

    #endregion

}
