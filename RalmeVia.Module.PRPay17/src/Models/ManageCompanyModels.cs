/*
 * Describes a company, both as edited and as created, as a tree of nested models for quarterly and
 * annual filing data, preferences and addresses. Both top-level constructors build the same
 * skeleton, so nested sections can be filled field by field. Some deeper members stay null until
 * assigned: ChristmasBonus, InformativeReturns, W2CompanyInfo and AuthorizedThirdParty. Date
 * fields keep a nullable DateTime and show it as a yyyy-MM-dd string; they parse input with
 * Config.EnglishCulture and turn unreadable text into null instead of throwing. Two percentage
 * setters replace null with fixed defaults.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class CompanyEditModel
    {
        /// <summary>
        /// A fresh edit model holds exactly one blank business unit and no contacts. Preferences
        /// gets Payroll but not ReportsOverview, unlike CompanyNewModel, so ReportsOverview is null
        /// here until set.
        /// </summary>
        public CompanyEditModel()
        {
            BusinessUnits = new List<CompanyBusinessUnitModel>() {
                new CompanyBusinessUnitModel()
            };
            Contacts = new  List<CompanyContactModel>();
            // Besides the three department branches, each labor sub-branch is created too, so a
            // path such as QuarterlyInformation.PRLaborDepartment.ChauffeurInsurance is non-null
            // on construction.
            QuarterlyInformation = new QuarterlyInformationModel()
            {
                IRSDepartment = new QuarterIRSDepartmentModel(),
                PRTreasuryDepartment = new QuarterPRTreasuryDepartmentModel(),
                PRLaborDepartment = new QuarterPRLaborDepartmentModel()
                {
                    AgricultureUnemploymentDisability = new QuarterAgricultureUnemploymentDisabilityModel(),
                    ChauffeurInsurance = new QuarterChauffeurInsuranceModel(),
                    RegularUnemploymentDisability = new QuarterRegularUnemploymentDisabilityModel()
                }
            };
            // Only the two department branches are built. ChristmasBonus, InformativeReturns and
            // W2CompanyInfo are not created here and stay null.
            AnnualInformation = new AnnualInformationModel()
            {
                IRSDepartment = new AnnualIRSDepartmentModel(),
                PRTreasuryDepartment = new AnnualPRTreasuryDepartmentModel()
            };
            Preferences = new CompanyPreferencesModel
            {
                Payroll = new CompanyPayrollModel()
            };
            PostalAddress = new AddressModel();
            PhysicalAddress = new AddressModel();
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string CommercialName { get; set; }
        public string EIN { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        public int? CompanyTypeId { get; set; }
        public int? EntityTypeId { get; set; }
        public int? JurisdictionTypeId { get; set; }
        public int? ProfitTypeId { get; set; }
        public int? GovernmentTypeId { get; set; }
        public int? IndustrialCodeId { get; set; }
        public int? NAICSCodeId { get; set; }
        public int? MunicipalCodeId { get; set; }
        public IList<CompanyBusinessUnitModel> BusinessUnits { get; set; }
        public string Notes { get; set; }
        public IList<CompanyContactModel> Contacts { get; set; }
        public QuarterlyInformationModel QuarterlyInformation { get; set; }
        public AnnualInformationModel AnnualInformation { get; set; }
        public CompanyPreferencesModel Preferences { get; set; }
        public AddressModel PostalAddress { get; set; }
        public AddressModel PhysicalAddress { get; set; }
        /// <summary>
        /// Present only on the edit model, together with Id, IsInactive and CreatedOn.
        /// </summary>
        public QuarterlyLockStatus QuarterlyLockStatus { get; set; }
        public bool IsInactive { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    public class CompanyNewModel
    {
        /// <summary>
        /// Builds the same skeleton as CompanyEditModel: one blank business unit and an empty
        /// contact list. It also creates Preferences.ReportsOverview, so a new company starts with
        /// that preference object in place.
        /// </summary>
        public CompanyNewModel()
        {
            BusinessUnits = new List<CompanyBusinessUnitModel>() {
                new CompanyBusinessUnitModel()
            };
            Contacts = new List<CompanyContactModel>();
            QuarterlyInformation = new QuarterlyInformationModel()
            {
                IRSDepartment = new QuarterIRSDepartmentModel(),
                PRTreasuryDepartment = new QuarterPRTreasuryDepartmentModel(),
                PRLaborDepartment = new QuarterPRLaborDepartmentModel()
                {
                    AgricultureUnemploymentDisability = new QuarterAgricultureUnemploymentDisabilityModel(),
                    ChauffeurInsurance = new QuarterChauffeurInsuranceModel(),
                    RegularUnemploymentDisability = new QuarterRegularUnemploymentDisabilityModel()
                }
            };
            AnnualInformation = new AnnualInformationModel()
            {
                IRSDepartment = new AnnualIRSDepartmentModel(),
                PRTreasuryDepartment = new AnnualPRTreasuryDepartmentModel()
            };
            Preferences = new CompanyPreferencesModel
            {
                Payroll = new CompanyPayrollModel(),
                ReportsOverview = new ReportsOverviewPreferences()
            };
            PostalAddress = new AddressModel();
            PhysicalAddress = new AddressModel();
        }

        /// <summary>
        /// The fields match CompanyEditModel minus Id, QuarterlyLockStatus, IsInactive and
        /// CreatedOn, so copying from this model into the edit model supplies no values for those
        /// four.
        /// </summary>
        public string Name { get; set; }
        public string CommercialName { get; set; }
        public string EIN { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        public int? CompanyTypeId { get; set; }
        public int? EntityTypeId { get; set; }
        public int? JurisdictionTypeId { get; set; }
        public int? ProfitTypeId { get; set; }
        public int? GovernmentTypeId { get; set; }
        public int? IndustrialCodeId { get; set; }
        public int? NAICSCodeId { get; set; }
        public int? MunicipalCodeId { get; set; }
        public IList<CompanyBusinessUnitModel> BusinessUnits { get; set; }
        public string Notes { get; set; }
        public IList<CompanyContactModel> Contacts { get; set; }
        public QuarterlyInformationModel QuarterlyInformation { get; set; }
        public AnnualInformationModel AnnualInformation { get; set; }
        public CompanyPreferencesModel Preferences { get; set; }
        public AddressModel PostalAddress { get; set; }
        public AddressModel PhysicalAddress { get; set; }
    }

    /// <summary>
    /// A business unit is held only as a plain name string.
    /// </summary>
    public class CompanyBusinessUnitModel
    {
        public string Unit { get; set; }
    }

    public class CompanyContactInfoModel
    {
        public int TypeId { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// CompleteName is stored on its own and is not built from the name parts here, so it can
    /// differ from them unless all are set together. Nothing in this model limits IsDefaultContact
    /// to a single contact.
    /// </summary>
    public class CompanyContactModel
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string MainPhone { get; set; }
        public string CompleteName { get; set; }
        public string Title { get; set; }
        public bool IsDefaultContact { get; set; }
        public bool IsIRSAuthorizedSigner { get; set; }
        public string IRSPIN { get; set; }
        public string MobilePhone { get; set; }
        public string Fax { get; set; }
        public string WorkPhone { get; set; }
        public string Email { get; set; }
        public string WebAddress { get; set; }
        public bool IsInactive { get; set; }
        public DateTime CreatedOn { get; set; }
    }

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
        /// Both backing fields start null, so a newly built instance reports null for both
        /// percentages. The defaults below apply only when the setter runs.
        /// </summary>
        private decimal? _disabilityPercentage;
        private decimal? _specialAssessmentPercentage;

        public string AccountNo { get; set; }

        public decimal? DisabilityPercentage
        {
            get
            {
                return _disabilityPercentage;
            }
            set
            {
                // Assigning null stores 0.60 instead, while any supplied value, including 0, is
                // kept. For example, setting null and then reading gives 0.60, while setting 0.75
                // gives 0.75.
                _disabilityPercentage = value.HasValue ? value : 0.60m;
            }
        }

        public decimal? SpecialAssessmentPercentage
        {
            get
            {
                return _specialAssessmentPercentage;
            }
            set
            {
                // Same pattern with a default of 1.00: null becomes 1.00, and any given number is
                // kept as is.
                _specialAssessmentPercentage = value.HasValue ? value : 1.00m;
            }
        }

        /// <summary>
        /// Unlike the two percentages above, this one has no default and stays null when assigned
        /// null.
        /// </summary>
        public decimal? UnemploymentPercentage { get; set; }
        public bool HasPrivateDisabilityPlan { get; set; }
        public string InsurancePolicyNo { get; set; }
    }

    public class QuarterAgricultureUnemploymentDisabilityModel
    {
        public string AccountNo { get; set; }
        public decimal? UnemploymentPercentage { get; set; }
        /// <summary>
        /// The agriculture rates have no setter defaults, so null stays null here.
        /// </summary>
        public decimal? SpecialAssessmentPercentage { get; set; }
    }

    public class QuarterChauffeurInsuranceModel
    {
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
        /// <summary>
        /// Held as a DateTime, so only a parsed date is ever stored; FinalDepositDate is a
        /// formatted view of it.
        /// </summary>
        private DateTime? _finalDepositDate;

        public bool IsFinalReturn { get; set; }
        public bool IsSeasonal { get; set; }

        public string FinalDepositDate
        {
            get
            {
                if (_finalDepositDate == null) return null;
                return _finalDepositDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime dt;
                // Null, empty or whitespace text, or text that Config.EnglishCulture cannot parse,
                // clears the date rather than throwing. A bad value therefore quietly becomes
                // null.
                if (!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out dt))
                {
                    _finalDepositDate = dt;
                }
                else
                {
                    _finalDepositDate = null;
                }
            }
        }

        public int? TypeOfDepositorId { get; set; }

        public bool HasFiledForm8655 { get; set; }

        public string N941xPIN { get; set; }
    }

    /// <summary>
    /// Holds two separate dates with the same parse-or-null setters. Nothing here checks that the
    /// first date comes before the last.
    /// </summary>
    public class AnnualPRTreasuryDepartmentModel
    {
        private DateTime? _firstDateOfOperations;
        private DateTime? _lastDateOfOperations;
        
        public string FirstDateOfOperations 
        {
            get
            {
                if (_firstDateOfOperations == null) return null;
                // Formatting as yyyy-MM-dd drops any time part, so a parsed date-time reads back
                // as just its date.
                return _firstDateOfOperations.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime dt;
                if (!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out dt))
                {
                    _firstDateOfOperations = dt;
                }
                else
                {
                    _firstDateOfOperations = null;
                }
            }
        }
        public string LastDateOfOperations
        {
            get
            {
                if (_lastDateOfOperations == null) return null;
                return _lastDateOfOperations.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime dt;
                if (!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out dt))
                {
                    _lastDateOfOperations = dt;
                }
                else
                {
                    _lastDateOfOperations = null;
                }
            }
        }
    }

    /// <summary>
    /// AuthorizedThirdParty is a nested object that no constructor in this file creates, so it is
    /// null until assigned.
    /// </summary>
    public class AnnualIRSDepartmentModel
    {
        public string OtherEINUsed { get; set; }
        public int? KindOfPayerId { get; set; }
        public string EmploymentCode { get; set; }
        public AuthorizedThirdPartyModel AuthorizedThirdParty { get; set; }
        public bool ThirdPartySickPayIndicator { get; set; }
    }

    public class AuthorizedThirdPartyModel
    {
        public bool Discuss { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string PIN { get; set; }
    }

    public class AnnualInformationModel
    {
        public AnnualPRTreasuryDepartmentModel PRTreasuryDepartment { get; set; }
        public AnnualIRSDepartmentModel IRSDepartment { get; set; }
        public ChristmasBonusModel ChristmasBonus { get; set; }
        public InformativeReturnsModel InformativeReturns { get; set; }
        public string W2AccessCode { get; set; }
        public W2CompanyInfoModel W2CompanyInfo { get; set; }
    }

    public class W2CompanyInfoModel
    {
        /// <summary>
        /// Backing field for OperationsCeaseDate, filled by the same parse-or-null rule used by the
        /// other date properties in this file.
        /// </summary>
        private DateTime? _operationsCeaseDate;
        
        public string CompanyName { get; set; }
        public AddressModel Address { get; set; }
        public string AuthorizedRepresentativeId { get; set; }
        public bool PrintSignatureDate { get; set; }
        public string Preparer { get; set; }

        /// <summary>
        /// Two separate lists of serial number entries, both null until assigned.
        /// </summary>
        public List<SerialNumberModel> W2SerialNumbers { get; set; }
        public List<SerialNumberModel> W2CSerialNumbers { get; set; }

        public string OperationsCeaseDate 
        {
            get
            {
                if (_operationsCeaseDate == null) return null;
                return _operationsCeaseDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime dt;
                if (!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out dt))
                {
                    _operationsCeaseDate = dt;
                }
                else
                {
                    _operationsCeaseDate = null;
                }
            }
        }
    }

    /// <summary>
    /// All six counters are nullable longs set on their own. No relation among Start, End,
    /// Assigned, Available, Printed and Next is enforced here.
    /// </summary>
    public class SerialNumberModel
    {
        public long? Start { get; set; }
        public long? End { get; set; }
        public long? Assigned { get; set; }
        public long? Available { get; set; }
        public long? Printed { get; set; }
        public long? Next { get; set; }
    }

    public class InformativeReturnsModel
    {
        private DateTime? _operationsCeaseDate;

        public string CompanyName { get; set; }
        public AddressModel Address { get; set; }        
        public string AuthorizedRepresentativeId { get; set; }
        public bool PrintSignatureDate { get; set; }
        /// <summary>
        /// Two separate flags; nothing here stops both from being set.
        /// </summary>
        public bool Include4806AWithLessThan500 { get; set; }
        public bool Allow4806AWithMoreThan1500 { get; set; }
        public string Preparer { get; set; }

        /// <summary>
        /// Null until assigned, and its lists are null by default as well.
        /// </summary>
        public InformativeSerialNumbersModel SerialNumbers { get; set; }

        public string OperationsCeaseDate 
        {
            get
            {
                if (_operationsCeaseDate == null) return null;
                return _operationsCeaseDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime dt;
                if (!String.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, Config.EnglishCulture, System.Globalization.DateTimeStyles.None, out dt))
                {
                    _operationsCeaseDate = dt;
                }
                else
                {
                    _operationsCeaseDate = null;
                }
            }
        }
    }

    /// <summary>
    /// Holds one list of serial entries per form code plus a matching Amended list for each,
    /// eighteen lists in all. Each list is null until assigned.
    /// </summary>
    public class InformativeSerialNumbersModel
    {
        public List<SerialNumberModel> I4806A { get; set; }
        public List<SerialNumberModel> I4806B { get; set; }
        public List<SerialNumberModel> I4806C { get; set; }
        public List<SerialNumberModel> I4806D { get; set; }
        public List<SerialNumberModel> I4807 { get; set; }
        public List<SerialNumberModel> I4807A { get; set; }
        public List<SerialNumberModel> I4807B { get; set; }
        public List<SerialNumberModel> I4807C { get; set; }
        public List<SerialNumberModel> I4807D { get; set; }

        public List<SerialNumberModel> I4806AAmended { get; set; }
        public List<SerialNumberModel> I4806BAmended { get; set; }
        public List<SerialNumberModel> I4806CAmended { get; set; }
        public List<SerialNumberModel> I4806DAmended { get; set; }
        public List<SerialNumberModel> I4807Amended { get; set; }
        public List<SerialNumberModel> I4807AAmended { get; set; }
        public List<SerialNumberModel> I4807BAmended { get; set; }
        public List<SerialNumberModel> I4807CAmended { get; set; }
        public List<SerialNumberModel> I4807DAmended { get; set; }
    }

    /// <summary>
    /// Plain settings with no defaults or checks: the decimals start at 0 and the flags at false.
    /// </summary>
    public class ChristmasBonusModel
    {
        public bool Submitted { get; set; }
        public decimal BonusSalaryLimit { get; set; }
        public decimal BonusPct { get; set; }
        public decimal BonusWithPct { get; set; }
        public bool Include700 { get; set; }
    }

    public class CompanyPayrollModel
    {
        public bool IncludeTipsLine2APRUnemployment { get; set; }
        public bool IncludeTipsLine2BPRDisability { get; set; }
        public bool IncludeCafeteriaW2PR { get; set; }
        public bool DoNotIncludeTipsCFSE { get; set; }
    }

    public class CompanyPreferencesModel
    {
        public ReportsOverviewPreferences ReportsOverview { get; set; }
        public CompanyPayrollModel Payroll { get; set; }
        public string BusinessUnitDefault { get; set; }
        public int? InformativeDefaultId { get; set; }
        /// <summary>
        /// A plain string with no date parsing, unlike the date properties above, so its format is
        /// whatever the caller stores.
        /// </summary>
        public string PaymentDefaultPaymentDate { get; set; }
    }
}
