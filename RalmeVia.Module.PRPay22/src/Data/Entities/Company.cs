/*
 * Defines the stored company record and the tree of value objects under it: business units,
 * contacts, quarterly and annual filing settings, serial-number ranges, preferences and quarterly
 * lock flags. Only Company derives from RavenEntity; every nested class is a plain [Serializable]
 * property bag reached through Company's properties. The constructors create most nested objects
 * so that a new company can be walked without null checks, but several branches stay null until
 * assigned. The only behavior is IsDateWithinLockedQuarter, which checks a date against the four
 * QuarterlyLockStatus flags.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    [System.Serializable]
    public class Company : RavenEntity
    {
        /// <summary>
        /// Builds a new company with these members non-null: BusinessUnits, Contacts,
        /// QuarterlyInformation with all three departments, AnnualInformation with IRSDepartment,
        /// W2CompanyInfo and InformativeReturns.SerialNumbers, Preferences, both addresses and
        /// QuarterlyLockStatus. Several members stay null and must be created before use:
        /// AnnualInformation.PRTreasuryDepartment, AnnualInformation.ChristmasBonus,
        /// IRSDepartment.AuthorizedThirdParty, the W2 and informative-return addresses, and every
        /// serial-number list.
        /// </summary>
        public Company()
        {
            // Starts with one CompanyBusinessUnit whose Unit is null rather than with an empty
            // list, so a fresh company already has one entry in BusinessUnits.
            BusinessUnits = new List<CompanyBusinessUnit> { new CompanyBusinessUnit() };
            Contacts = new List<CompanyContact>();
            // The object initializer runs after the QuarterlyInformation constructor, which
            // already creates the same three departments. Each department builds its own children,
            // so members such as PRLaborDepartment.ChauffeurInsurance are non-null on a new
            // company.
            QuarterlyInformation = new QuarterlyInformation() 
            {
                IRSDepartment = new QuarterIRSDepartment(),
                PRLaborDepartment = new QuarterPRLaborDepartment(),
                PRTreasuryDepartment = new QuarterPRTreasuryDepartment(),
            };
            // AnnualInformation has no constructor, so only the members set here exist.
            // InformativeReturns gets an empty InformativeSerialNumbers whose 28 lists are all
            // still null.
            AnnualInformation = new AnnualInformation()
            {
                IRSDepartment = new AnnualIRSDepartment(),
                W2CompanyInfo = new W2CompanyInfo(),
                InformativeReturns = new InformativeReturns()
                {
                    SerialNumbers = new InformativeSerialNumbers()
                }
            };
            Preferences = new CompanyPreferences();
            PostalAddress = new Address();
            PhysicalAddress = new Address();
            QuarterlyLockStatus = new QuarterlyLockStatus();
        }

        public string Name { get; set; }
        public string CommercialName { get; set; }
        public string EIN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        /// <summary>
        /// These ids are nullable ints, and null means no value has been chosen. Nothing in this
        /// class checks them against a set of valid ids.
        /// </summary>
        public int? CompanyTypeId { get; set; }
        public int? EntityTypeId { get; set; }
        public int? JurisdictionTypeId { get; set; }
        public int? ProfitTypeId { get; set; }
        public int? GovernmentTypeId { get; set; }
        public int? IndustrialCodeId { get; set; }
        public int? NAICSCodeId { get; set; }
        public int? MunicipalCodeId { get; set; }
        /// <summary>
        /// Setters can replace these collections and nested objects, including with null, so the
        /// constructor defaults only hold until something assigns over them.
        /// </summary>
        public IList<CompanyBusinessUnit> BusinessUnits { get; set; }
        public string Notes { get; set; }
        public IList<CompanyContact> Contacts { get; set; }
        public QuarterlyInformation QuarterlyInformation { get; set; }
        public AnnualInformation AnnualInformation { get; set; }
        public CompanyPreferences Preferences { get; set; }
        public Address PostalAddress { get; set; }
        public Address PhysicalAddress { get; set; }
        public QuarterlyLockStatus QuarterlyLockStatus { get; set; }
        /// <summary>
        /// StringEnumConverter writes PayerIdType as the enum member's name instead of its number.
        /// Renaming a PayerType member therefore changes the stored text, and older stored names no
        /// longer match.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public PayerType PayerIdType { get; set; }
        public bool IsInactive { get; set; }
        public bool HelperToolDontShowMessage { get; set; }

        /// <summary>
        /// Compares date.QuarterNumber() with each lock flag in turn and returns true on the first
        /// quarter that is both matched and locked. Example: with only IsQuarter2Locked true, a
        /// date whose QuarterNumber() is 2 returns true, while one returning 3 falls through to
        /// false. It dereferences QuarterlyLockStatus directly, so that property has to be
        /// non-null, as the constructor leaves it.
        /// </summary>
        public bool IsDateWithinLockedQuarter(DateTime date)
        {
            if (QuarterlyLockStatus.IsQuarter1Locked && date.QuarterNumber() == 1) { return true; }
            if (QuarterlyLockStatus.IsQuarter2Locked && date.QuarterNumber() == 2) { return true; }
            if (QuarterlyLockStatus.IsQuarter3Locked && date.QuarterNumber() == 3) { return true; }
            if (QuarterlyLockStatus.IsQuarter4Locked && date.QuarterNumber() == 4) { return true; }

            // Reached when no flag matches: when all four flags are false, or when QuarterNumber()
            // returns a value other than 1 to 4.
            return false;
        }
    }

    [System.Serializable]
    public class CompanyBusinessUnit
    {
        public string Unit { get; set; }
    }

    [System.Serializable]
    public class CompanyContactInfo
    {
        public int TypeId { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Id, CreatedOn and the name fields are plain strings, with no generation or format checks
    /// here. CompleteName is stored on its own and is not built from the four name parts by this
    /// class.
    /// </summary>
    [System.Serializable]
    public class CompanyContact
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string MainPhone { get; set; }
        public string CompleteName { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// IsDefaultContact and IsIRSAuthorizedSigner are per-contact flags, and nothing in these
        /// classes limits how many contacts in Company.Contacts set either one.
        /// </summary>
        public bool IsDefaultContact { get; set; }
        public bool IsIRSAuthorizedSigner { get; set; }
        public string IRSPIN { get; set; }
        public string MobilePhone { get; set; }
        public string WorkPhone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string WebAddress { get; set; }
        public bool IsInactive { get; set; }
        public string CreatedOn { get; set; }
    }

    /// <summary>
    /// Its constructor creates all three departments, so a QuarterlyInformation built on its own is
    /// as complete as the one Company makes.
    /// </summary>
    [System.Serializable]
    public class QuarterlyInformation
    {
        public QuarterlyInformation()
        {
            PRLaborDepartment = new QuarterPRLaborDepartment();
            PRTreasuryDepartment = new QuarterPRTreasuryDepartment();
            IRSDepartment = new QuarterIRSDepartment();
        }

        public QuarterPRLaborDepartment PRLaborDepartment { get; set; }
        public QuarterPRTreasuryDepartment PRTreasuryDepartment { get; set; }
        public QuarterIRSDepartment IRSDepartment { get; set; }
    }

    [System.Serializable]
    public class QuarterPRLaborDepartment
    {
        /// <summary>
        /// Creates its three child objects. Those children have no constructors of their own, so
        /// their strings stay null and their decimals stay zero until set.
        /// </summary>
        public QuarterPRLaborDepartment()
        {
            RegularUnemploymentDisability = new QuarterRegularUnemploymentDisability();
            AgricultureUnemploymentDisability = new QuarterAgricultureUnemploymentDisability();
            ChauffeurInsurance = new QuarterChauffeurInsurance();
        }

        public QuarterRegularUnemploymentDisability RegularUnemploymentDisability { get; set; }
        public QuarterAgricultureUnemploymentDisability AgricultureUnemploymentDisability { get; set; }
        public QuarterChauffeurInsurance ChauffeurInsurance { get; set; }
    }

    /// <summary>
    /// The percentage fields are decimals defaulting to 0, and nothing here fixes their scale or
    /// range.
    /// </summary>
    [System.Serializable]
    public class QuarterRegularUnemploymentDisability
    {
        public string AccountNo { get; set; }
        public decimal DisabilityPercentage { get; set; }
        public decimal SpecialAssessmentPercentage { get; set; }
        public decimal UnemploymentPercentage { get; set; }
        public bool HasPrivateDisabilityPlan { get; set; }
        public string InsurancePolicyNo { get; set; }
    }

    [System.Serializable]
    public class QuarterAgricultureUnemploymentDisability
    {
        public string AccountNo { get; set; }
        public decimal UnemploymentPercentage { get; set; }
        public decimal SpecialAssessmentPercentage { get; set; }
    }

    [System.Serializable]
    public class QuarterChauffeurInsurance
    {
        public string AccountNo { get; set; }
        public string ReferenceNo { get; set; }
        public bool HasPrivateChauffeurPlan { get; set; }
        public string InsurancePolicyNo { get; set; }
    }

    [System.Serializable]
    public class QuarterPRTreasuryDepartment
    {
        public int? CompanyTypeId { get; set; }
        public int? TypeOfDepositorId { get; set; }
    }

    /// <summary>
    /// FinalDepositDate and TypeOfDepositorId are nullable, so null means not given. IsFinalReturn,
    /// IsSeasonal and HasFiledForm8655 default to false.
    /// </summary>
    [System.Serializable]
    public class QuarterIRSDepartment
    {
        public bool IsFinalReturn { get; set; }
        public bool IsSeasonal { get; set; }
        public DateTime? FinalDepositDate { get; set; }
        public int? TypeOfDepositorId { get; set; }
        public bool HasFiledForm8655 { get; set; }
        public string N941xPIN { get; set; }
        public string NameControl { get; set; }
    }

    /// <summary>
    /// Not created by Company's constructor, so AnnualInformation.PRTreasuryDepartment is null on a
    /// new company until it is assigned.
    /// </summary>
    [System.Serializable]
    public class AnnualPRTreasuryDepartment
    {
        public DateTime? FirstDateOfOperations { get; set; }
        public DateTime? LastDateOfOperations { get; set; }
    }

    /// <summary>
    /// AuthorizedThirdParty is left null by every constructor shown, so it has to be created before
    /// its fields are set.
    /// </summary>
    [System.Serializable]
    public class AnnualIRSDepartment
    {
        [Obsolete("This field doesn't fit the intended purpose. Please use EmploymentCode.")]
        public int? KindOfPayerId { get; set; }
        public string OtherEINUsed { get; set; }
        public AuthorizedThirdParty AuthorizedThirdParty { get; set; }
        public string EmploymentCode { get; set; }
        public bool ThirdPartySickPayIndicator { get; set; }
    }

    [System.Serializable]
    public class AuthorizedThirdParty
    {
        public bool Discuss { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string PIN { get; set; }
    }

    /// <summary>
    /// Unlike QuarterlyInformation, this class builds nothing itself, so a standalone new
    /// AnnualInformation has every member null.
    /// </summary>
    [System.Serializable]
    public class AnnualInformation
    {
        public AnnualPRTreasuryDepartment PRTreasuryDepartment { get; set; }
        public AnnualIRSDepartment IRSDepartment { get; set; }
        public ChristmasBonus ChristmasBonus { get; set; }
        public InformativeReturns InformativeReturns { get; set; }
        public string W2AccessCode { get; set; }
        public W2CompanyInfo W2CompanyInfo { get; set; }
    }

    /// <summary>
    /// This class has no constructor, so W2SerialNumbers, W2CSerialNumbers and Address start null,
    /// even on a new Company.
    /// </summary>
    [System.Serializable]
    public class W2CompanyInfo
    {
        public string CompanyName { get; set; }
        public DateTime? OperationsCeaseDate { get; set; }
        public DateTime? FirstDateOfOperations { get; set; }
        public Address Address { get; set; }
        public string AuthorizedRepresentativeId { get; set; }
        public bool PrintSignatureDate { get; set; }
        public string Preparer { get; set; }
        public List<SerialNumber> W2SerialNumbers { get; set; }
        public List<SerialNumber> W2CSerialNumbers { get; set; }
        public string ControlNumbersType { get; set; }
        public AgentIndicatorCode AgentIndicatorCode { get; set; }
    }

    /// <summary>
    /// A range given by Start and End as longs. Nothing here checks that Start is not greater than
    /// End, or that the ranges in one list don't overlap.
    /// </summary>
    [System.Serializable]
    public class SerialNumber
    {
        public long Start { get; set; }
        public long End { get; set; }
    }

    /// <summary>
    /// Keeps its own company-name and person-name fields apart from Company's, so values here are
    /// stored separately and are not kept in step with Company.Name or the company's name fields.
    /// </summary>
    [System.Serializable]
    public class InformativeReturns
    {
        public string CompanyName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public Address Address { get; set; }
        public string AuthorizedRepresentativeId { get; set; }
        public bool PrintSignatureDate { get; set; }
        public bool SpecialistPaidForPreparation { get; set; }
        public string Preparer { get; set; }
        public bool Include4806AWithLessThan500 { get; set; }
        public bool Allow4806AWithMoreThan1500 { get; set; }
        public InformativeSerialNumbers SerialNumbers { get; set; }
        public string ControlNumbersType { get; set; }
    }

    /// <summary>
    /// Holds 14 lists of serial-number ranges, one per form name, plus an Amended list for each of
    /// the same 14 names. All 28 start null, so each list has to be created before ranges are
    /// added.
    /// </summary>
    [System.Serializable]
    public class InformativeSerialNumbers
    {
        public List<SerialNumber> I4806A { get; set; }
        public List<SerialNumber> I4806B { get; set; }
        public List<SerialNumber> I4806C { get; set; }
        public List<SerialNumber> I4806D { get; set; }
        public List<SerialNumber> I4806G { get; set; }
        public List<SerialNumber> I4806SP { get; set; }
        public List<SerialNumber> I4807 { get; set; }
        public List<SerialNumber> I4807A { get; set; }
        public List<SerialNumber> I4807B { get; set; }
        public List<SerialNumber> I4807C { get; set; }
        public List<SerialNumber> I4807D { get; set; }
        public List<SerialNumber> I4807E { get; set; }
        public List<SerialNumber> I4807F { get; set; }
        public List<SerialNumber> I4807G { get; set; }

        public List<SerialNumber> I4806AAmended { get; set; }
        public List<SerialNumber> I4806BAmended { get; set; }
        public List<SerialNumber> I4806CAmended { get; set; }
        public List<SerialNumber> I4806DAmended { get; set; }
        public List<SerialNumber> I4806GAmended { get; set; }
        public List<SerialNumber> I4806SPAmended { get; set; }
        public List<SerialNumber> I4807Amended { get; set; }
        public List<SerialNumber> I4807AAmended { get; set; }
        public List<SerialNumber> I4807BAmended { get; set; }
        public List<SerialNumber> I4807CAmended { get; set; }
        public List<SerialNumber> I4807DAmended { get; set; }
        public List<SerialNumber> I4807EAmended { get; set; }
        public List<SerialNumber> I4807FAmended { get; set; }
        public List<SerialNumber> I4807GAmended { get; set; }
    }

    /// <summary>
    /// The only numeric default in this file. A new instance has BonusWithPct 2.00m, while
    /// BonusSalaryLimit and BonusPct are 0 and both flags are false. Company's constructor doesn't
    /// create a ChristmasBonus, so this default applies only where some code builds one.
    /// </summary>
    [System.Serializable]
    public class ChristmasBonus
    {
        public ChristmasBonus()
        {
            BonusWithPct = 2.00m;
        }

        public bool Submitted { get; set; }
        public decimal BonusSalaryLimit { get; set; }
        public decimal BonusPct { get; set; }
        public decimal BonusWithPct { get; set; }
        public bool Include700 { get; set; }
        public bool PyMES { get; set; }
    }

    /// <summary>
    /// All four flags are false on a new company, since CompanyPreferences creates this object
    /// without setting them.
    /// </summary>
    [System.Serializable]
    public class CompanyPayroll
    {
        public bool IncludeTipsLine2APRUnemployment { get; set; }
        public bool IncludeTipsLine2BPRDisability { get; set; }
        public bool IncludeCafeteriaW2PR { get; set; }
        public bool DoNotIncludeTipsCFSE { get; set; }
    }
    
    [System.Serializable]
    public class ReportsOverviewPreferences
    {
        /// <summary>
        /// Turns on eight of the fourteen flags. Show941X, ShowFuta, Show943X, Show944X, ShowW2 and
        /// ShowInformatives stay false until set.
        /// </summary>
        public ReportsOverviewPreferences()
        {
            Show941PR          = true;
            Show499R1B         = true;

            ShowUnemployment   = true;
            ShowChauffeur      = true;

            ShowCfse           = true;

            ShowXmasBonus      = true;

            Show943PR          = true;
            Show944PR          = true;
        }

        public bool Show941PR { get; set; }
        public bool Show941X { get; set; }
        public bool Show499R1B { get; set; }
        public bool ShowUnemployment { get; set; }
        public bool ShowChauffeur { get; set; }
        public bool ShowCfse { get; set; }
        public bool ShowXmasBonus { get; set; }
        public bool ShowFuta { get; set; }
        public bool Show943PR { get; set; }
        public bool Show943X { get; set; }
        public bool Show944PR { get; set; }
        public bool Show944X { get; set; }
        public bool ShowW2 { get; set; }
        public bool ShowInformatives { get; set; }
    }

    [System.Serializable]
    public class CompanyPreferences
    {
        /// <summary>
        /// Creates Payroll and ReportsOverview, so both are non-null on a new company.
        /// BusinessUnitDefault, InformativeDefaultId and PaymentDefaultPaymentDate start null.
        /// </summary>
        public CompanyPreferences()
        {
            Payroll = new CompanyPayroll();
            ReportsOverview = new ReportsOverviewPreferences();
        }

        public CompanyPayroll Payroll { get; set; }
        public ReportsOverviewPreferences ReportsOverview { get; set; }
        /// <summary>
        /// BusinessUnitDefault is a plain string and isn't checked against the Unit values in
        /// Company.BusinessUnits. PaymentDefaultPaymentDate is a string, not a DateTime, so no date
        /// format is enforced here.
        /// </summary>
        public string BusinessUnitDefault { get; set; }
        public int? InformativeDefaultId { get; set; }
        public string PaymentDefaultPaymentDate { get; set; }
    }

    /// <summary>
    /// Four independent flags read by Company.IsDateWithinLockedQuarter. All start false, so a new
    /// company has no locked quarter.
    /// </summary>
    [System.Serializable]
    public class QuarterlyLockStatus
    {
        public bool IsQuarter1Locked { get; set; }
        public bool IsQuarter2Locked { get; set; }
        public bool IsQuarter3Locked { get; set; }
        public bool IsQuarter4Locked { get; set; }
    }
}
