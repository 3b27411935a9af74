/*
 * Holds a company's quarterly filing settings, grouped by agency. QuarterlyInformationModel leads
 * to Labor Department, Treasury and IRS sections, and the Labor section splits into regular,
 * agriculture and chauffeur sub-sections. Two percentages in the regular sub-section put in a
 * default when null is assigned. The IRS final deposit date is stored as a nullable DateTime
 * behind a string property and read with the culture in Config.EnglishCulture.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.Company
{
    public class QuarterlyInformationModel
    {
        public QuarterPRLaborDepartmentModel PRLaborDepartment { get; set; }
        public QuarterPRTreasuryDepartmentModel PRTreasuryDepartment { get; set; }
        public QuarterIRSDepartmentModel IRSDepartment { get; set; }
    }

    public class QuarterPRLaborDepartmentModel
    {
        public QuarterRegularUnemploymentDisabilityModel RegularUnemploymentDisability { get; set; }
        public QuarterAgricultureUnemploymentDisabilityModel AgricultureUnemploymentDisability { get; set; }
        public QuarterChauffeurInsuranceModel ChauffeurInsurance { get; set; }
    }

    public class QuarterRegularUnemploymentDisabilityModel
    {
        /// <summary>
        /// Account No is the PR Labor Department account number
        /// </summary>
        public string AccountNo { get; set; }
        /// <summary>
        /// Starts as null, so the getter returns null until the setter runs. After any assignment
        /// it can't go back to null: setting null stores 0.6 and any other value is kept as given.
        /// </summary>
        private decimal? _disabilityPercentage = null;
        public decimal? DisabilityPercentage
        {
            get
            {
                return _disabilityPercentage;
            }
            set
            {
                _disabilityPercentage = value != null ? value : 0.6M;
            }
        }
        /// <summary>
        /// Same pattern as DisabilityPercentage, but assigning null stores 1.00. A newly created
        /// object still reports null until the setter runs.
        /// </summary>
        private decimal? _specialAssessmentPercentage = null;
        public decimal? SpecialAssessmentPercentage
        {
            get
            {
                return _specialAssessmentPercentage;
            }
            set
            {
                _specialAssessmentPercentage = value != null ? value : 1.00M;
            }
        }
        /// <summary>
        /// No default here: assigning null leaves it null.
        /// </summary>
        public decimal? UnemploymentPercentage { get; set; }
        public bool HasPrivateDisabilityPlan { get; set; }
        public string InsurancePolicyNo { get; set; }
    }

    /// <summary>
    /// Agriculture percentages are plain nullable decimals with no defaults, unlike the regular
    /// sub-section.
    /// </summary>
    public class QuarterAgricultureUnemploymentDisabilityModel
    {
        /// <summary>
        /// Account No is the PR Labor Department account number
        /// </summary>
        public string AccountNo { get; set; }
        public decimal? UnemploymentPercentage { get; set; }
        public decimal? SpecialAssessmentPercentage { get; set; }
    }

    public class QuarterChauffeurInsuranceModel
    {
        /// <summary>
        /// Account No is the PR Labor Department account number
        /// </summary>
        public string AccountNo { get; set; }
        public string ReferenceNo { get; set; }
        public bool HasPrivateChauffeurPlan { get; set; }
        public string InsurancePolicyNo { get; set; }
    }

    public class QuarterPRTreasuryDepartmentModel
    {
        public int? CompanyTypeId { get; set; }
        public int? TypeOfDepositorId { get; set; }
    }

    public class QuarterIRSDepartmentModel
    {
        public bool IsFinalReturn { get; set; }
        public bool IsSeasonal { get; set; }
        private DateTime? _finalDepositDate;
        /// <summary>
        /// Blank or unreadable text clears the date. The getter returns only the date part, so
        /// "2022-01-31T08:00" reads back as "2022-01-31".
        /// </summary>
        public string FinalDepositDate
        {
            get
            {
                if(_finalDepositDate == null) 
                {
                    return null;
                }
                return _finalDepositDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime parsed;
                if(!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, RalmeVia.Common.Lib.CommonFunctions.Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out parsed)) 
                {
                    _finalDepositDate = parsed;
                } 
                else 
                {
                    _finalDepositDate = null;
                }
            }
        }

        public int? TypeOfDepositorId { get; set; }
        public bool HasFiledForm8655 { get; set; }
        /// <summary>
        /// Kept as a string, so leading zeros are kept.
        /// </summary>
        public string N941xPIN { get; set; }
    }
}
