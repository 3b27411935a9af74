/*
 * Plain settings objects with no logic. Application is the stored root, derived from RavenEntity,
 * and it reaches the rest through three nested objects: SystemSetup with its SystemPreferences,
 * AppPayroll with its Preferences and Values, and AppPayment. Nothing here sets defaults, so every
 * nested object is null and every number is 0 until a caller or a loaded document fills them.
 * Licensing is not referenced by any other type here.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// Year is a string here while AppPayrollValues.CalendarYear is an int, so code comparing the
    /// two must convert one side.
    /// </summary>
    public class Application : RavenEntity
    {

        public string Product { get; set; }

        public string Year { get; set; }

        public string Version { get; set; }

        public System.DateTime CalendarYearStart { get; set; }

        public System.DateTime CalendarYearEnd { get; set; }

        public string ProductNameShort { get; set; }

        public string ProductNameLong { get; set; }

        /// <summary>
        /// SystemSetup, Payroll and Payment are null until assigned, because Application has no
        /// constructor that creates them.
        /// </summary>
        public SystemSetup SystemSetup { get; set; }

        public AppPayroll Payroll { get; set; }

        public AppPayment Payment { get; set; }

        /// <summary>
        /// These page and list sizes are plain ints with no lower bound, so a document that omits
        /// them yields 0.
        /// </summary>
        public int PageSize { get; set; }

        public int PayrollsToShow { get; set; }

        public int PaymentsToShow { get; set; }

        public int CompaniesToShow { get; set; }

        public int EmployeesToShow { get; set; }

        public int ContractorsToShow { get; set; }

        public int PreparersToShow { get; set; }

        public string ComputerId { get; set; }

        public int W2ToShow { get; set; }

        public int W2CToShow { get; set; }
    }

    public class SystemPreferences
    {
        public int LanguageId { get; set; }

        public int UpdateFrequencyId { get; set; }

        /// <summary>
        /// Kept as a string rather than a DateTime, so parsing and format handling fall to whatever
        /// reads it.
        /// </summary>
        public string LastUpdateDate { get; set; }
    }

    public class Licensing
    {
        public bool IsActive { get; set; }
    }

    public class SystemSetup
    {
        public bool IsFirstTimeUse { get; set; }

        public bool HelperToolDontShowMessage { get; set; }

        public SystemPreferences Preferences { get; set; }

        public bool PrintDateOnForms { get; set; }

        /// <summary>
        /// No range is enforced here, so a negative value is stored as given.
        /// </summary>
        public int NumberRoundDecimals { get; set; }

        public bool MaskSSN { get; set; }
    }

    public class AppPayrollPreferences
    {
        public bool IncludeTipsLine2APRUnemployment { get; set; }

        public bool IncludeTipsLine2BPRDisability { get; set; }

        public bool IncludeCafeteriaW2PR { get; set; }

        public bool DoNotIncludeTipsCFSE { get; set; }
    }

    public class AppPayrollValues
    {
        public int CalendarYear { get; set; }

        /// <summary>
        /// Most wage-base limits here are ints while the percentages are decimals, so a base with
        /// cents cannot be held exactly in those fields.
        /// </summary>
        public int SSMaximumBaseWage { get; set; }

        public int CODAPlansMaximumAmount { get; set; }

        public decimal EmployerSSPercentage { get; set; }

        public decimal EmployeeSSPercentage { get; set; }

        public decimal MedicarePercentage { get; set; }

        public int LocalUnemploymentMaximumWageBase { get; set; }

        public int LocalDisabilityMaximumWageBase { get; set; }

        public decimal FUTAPercentage { get; set; }

        public decimal N480_6BWithholdingDefaultPercentage { get; set; }

        public decimal MedicarePlusMinimumWageBase { get; set; }

        public decimal MedicarePlusPerc { get; set; }
    }

    public class AppPayroll
    {
        public AppPayrollPreferences Preferences { get; set; }

        public AppPayrollValues Values { get; set; }
    }

    /// <summary>
    /// Both values are stored as given, and nothing here relates WithholdingPercentage to
    /// WithholdingBase.
    /// </summary>
    public class AppPayment
    {
        public decimal WithholdingPercentage { get; set; }

        public decimal WithholdingBase { get; set; }
    }
}
