/*
 * Keeps company-level settings as nested plain objects. These cover general preferences (payroll
 * tip and cafeteria options, which reports to show, and defaults for business unit, informative
 * and payment date), quarterly agency data split by department, annual data for treasury, IRS,
 * Christmas bonus, W-2 and informative returns, and per-quarter lock flags. Some constructors
 * pre-create their child objects so a new instance can be walked without null checks.
 * AnnualInformation, W2CompanyInfo, InformativeReturns and the serial-number holders create
 * nothing, so their references and lists start null. No member computes or validates anything.
 */
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class CompanyPreferences
    {
        /// <summary>
        /// Payroll and ReportsOverview are created up front so a fresh instance never has them
        /// null; the three scalar defaults below still start null.
        /// </summary>
        public CompanyPreferences()
        {
            Payroll = new CompanyPayroll();
            ReportsOverview = new ReportsOverviewPreferences();
        }

        public CompanyPayroll Payroll { get; set; }
        public ReportsOverviewPreferences ReportsOverview { get; set; }
        public string BusinessUnitDefault { get; set; }
        public int? InformativeDefaultId { get; set; }
        public string PaymentDefaultPaymentDate { get; set; }
    }

    public class QuarterlyInformation
    {
        /// <summary>
        /// Each department object is created here, and QuarterPRLaborDepartment creates its own
        /// sections in turn, so a path such as PRLaborDepartment.ChauffeurInsurance.AccountNo can
        /// be read on a new instance without null checks.
        /// </summary>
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

    public class QuarterPRLaborDepartment
    {
        /// <summary>
        /// Creates all three insurance sections; their account and policy strings still start null
        /// and their rates at zero.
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

    public class QuarterRegularUnemploymentDisability
    {
        public string AccountNo { get; set; }
        /// <summary>
        /// Rates are plain decimals; nothing here fixes their scale or range, so how a value is
        /// read is left to the code that applies it.
        /// </summary>
        public decimal DisabilityPercentage { get; set; }
        public decimal SpecialAssessmentPercentage { get; set; }
        public decimal UnemploymentPercentage { get; set; }
        public bool HasPrivateDisabilityPlan { get; set; }
        public string InsurancePolicyNo { get; set; }
    }

    public class QuarterAgricultureUnemploymentDisability
    {
        public string AccountNo { get; set; }
        public decimal UnemploymentPercentage { get; set; }
        public decimal SpecialAssessmentPercentage { get; set; }
    }

    public class QuarterChauffeurInsurance
    {
        public string AccountNo { get; set; }
        public string ReferenceNo { get; set; }
        public bool HasPrivateChauffeurPlan { get; set; }
        public string InsurancePolicyNo { get; set; }
    }

    public class QuarterPRTreasuryDepartment
    {
        /// <summary>
        /// This id is separate from QuarterIRSDepartment.TypeOfDepositorId; the two are set
        /// independently and nothing here keeps them equal.
        /// </summary>
        public int? CompanyTypeId { get; set; }

        public int? TypeOfDepositorId { get; set; }
    }

    public class QuarterIRSDepartment
    {
        public bool IsFinalReturn { get; set; }
        public bool IsSeasonal { get; set; }
        /// <summary>
        /// Null means no date was given; nothing here requires it when IsFinalReturn is true.
        /// </summary>
        public DateTime? FinalDepositDate { get; set; }
        public int? TypeOfDepositorId { get; set; }
        public bool HasFiledForm8655 { get; set; }
        public string N941xPIN { get; set; }
        public string NameControl { get; set; }
    }

    public class AnnualPRTreasuryDepartment
    {
        public DateTime? FirstDateOfOperations { get; set; }
        public DateTime? LastDateOfOperations { get; set; }
    }

    public class AnnualIRSDepartment
    {
        /// <summary>
        /// The Obsolete attribute has no error flag, so code still using KindOfPayerId only gets a
        /// compiler warning and the property stays readable and writable.
        /// </summary>
        [Obsolete("This field doesn't fit the intended purpose. Please use EmploymentCode.")]
        public int? KindOfPayerId { get; set; }

        public string OtherEINUsed { get; set; }

        /// <summary>
        /// No constructor creates AuthorizedThirdParty, so it is null until assigned.
        /// </summary>
        public AuthorizedThirdParty AuthorizedThirdParty { get; set; }

        //This field will replace the KindOfPayerId field.
        public string EmploymentCode { get; set; }

        public bool ThirdPartySickPayIndicator { get; set; }
    }

    public class AuthorizedThirdParty
    {
        public bool Discuss { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string PIN { get; set; }
    }

    /// <summary>
    /// There is no constructor, so all five object members start null and each must be checked
    /// before use.
    /// </summary>
    public class AnnualInformation
    {
        public AnnualPRTreasuryDepartment PRTreasuryDepartment { get; set; }

        public AnnualIRSDepartment IRSDepartment { get; set; }

        public ChristmasBonus ChristmasBonus { get; set; }

        public InformativeReturns InformativeReturns { get; set; }

        public string W2AccessCode { get; set; }

        public W2CompanyInfo W2CompanyInfo { get; set; }
    }

    public class W2CompanyInfo
    {
        public string CompanyName { get; set; }

        public DateTime? OperationsCeaseDate { get; set; }

        public Address Address { get; set; }

        public string AuthorizedRepresentativeId { get; set; }

        public bool PrintSignatureDate { get; set; }

        public string Preparer { get; set; }

        /// <summary>
        /// Each list holds serial ranges; both lists start null, and nothing here keeps ranges
        /// ordered or stops them overlapping.
        /// </summary>
        public List<SerialNumber> W2SerialNumbers { get; set; }

        public List<SerialNumber> W2CSerialNumbers { get; set; }
    }

    /// <summary>
    /// A serial range held as two longs; nothing enforces Start &lt;= End.
    /// </summary>
    public class SerialNumber
    {
        public long Start { get; set; }

        public long End { get; set; }
    }

    public class InformativeReturns
    {
        public string CompanyName { get; set; }

        public Address Address { get; set; }

        public string AuthorizedRepresentativeId { get; set; }

        public bool PrintSignatureDate { get; set; }

        public string Preparer { get; set; }

        public bool Include4806AWithLessThan500 { get; set; }

        public bool Allow4806AWithMoreThan1500 { get; set; }

        public InformativeSerialNumbers SerialNumbers { get; set; }
    }

    /// <summary>
    /// Holds one list of serial ranges for each of the nine forms plus a parallel Amended list for
    /// each, eighteen in all; none is created here, so every list starts null.
    /// </summary>
    public class InformativeSerialNumbers
    {
        public List<SerialNumber> I4806A { get; set; }

        public List<SerialNumber> I4806B { get; set; }

        public List<SerialNumber> I4806C { get; set; }

        public List<SerialNumber> I4806D { get; set; }

        public List<SerialNumber> I4807 { get; set; }

        public List<SerialNumber> I4807A { get; set; }

        public List<SerialNumber> I4807B { get; set; }

        public List<SerialNumber> I4807C { get; set; }

        public List<SerialNumber> I4807D { get; set; }

        public List<SerialNumber> I4806AAmended { get; set; }

        public List<SerialNumber> I4806BAmended { get; set; }

        public List<SerialNumber> I4806CAmended { get; set; }

        public List<SerialNumber> I4806DAmended { get; set; }

        public List<SerialNumber> I4807Amended { get; set; }

        public List<SerialNumber> I4807AAmended { get; set; }

        public List<SerialNumber> I4807BAmended { get; set; }

        public List<SerialNumber> I4807CAmended { get; set; }

        public List<SerialNumber> I4807DAmended { get; set; }
    }

    public class ChristmasBonus
    {
        public ChristmasBonus()
        {
            // Only BonusWithPct gets a non-zero default of 2.00; BonusSalaryLimit and BonusPct
            // start at zero and Submitted at false.
            BonusWithPct = 2.00m;
        }

        public bool Submitted { get; set; }
        public decimal BonusSalaryLimit { get; set; }
        public decimal BonusPct { get; set; }
        public decimal BonusWithPct { get; set; }
        public bool Include700 { get; set; }
    }

    public class CompanyPayroll
    {
        public bool IncludeTipsLine2APRUnemployment { get; set; }
        public bool IncludeTipsLine2BPRDisability { get; set; }
        public bool IncludeCafeteriaW2PR { get; set; }
        public bool DoNotIncludeTipsCFSE { get; set; }
    }

    public class ReportsOverviewPreferences
    {
        /// <summary>
        /// Eight of the fourteen flags default to true; Show941X, ShowFuta, Show943X, Show944X,
        /// ShowW2 and ShowInformatives start false and stay so until set.
        /// </summary>
        public ReportsOverviewPreferences()
        {
            Show941PR = true;
            Show499R1B = true;
            ShowUnemployment = true;
            ShowChauffeur = true;
            ShowCfse = true;
            ShowXmasBonus = true;
            Show943PR = true;
            Show944PR = true;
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

    /// <summary>
    /// Four independent flags, one per quarter; nothing here ties one quarter's lock to another's.
    /// </summary>
    public class QuarterlyLockStatus
    {
        public bool IsQuarter1Locked { get; set; }
        public bool IsQuarter2Locked { get; set; }
        public bool IsQuarter3Locked { get; set; }
        public bool IsQuarter4Locked { get; set; }
    }
}
