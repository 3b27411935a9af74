using System;
using System.IO;

namespace RalmeVia.Module.PRPay22.Models.Application
{
    /// <summary>
    /// Settings for the application and its licensing as exchanged with the client.
    /// </summary>
    public class ApplicationModel
    {
        public string Id { get; set; }

        public string Product { get; set; }

        public string Year { get; set; }

        public string Version { get; set; }

        public string ComputerId { get; set; }

        private DateTime? _calendarYearStart;

        public string CalendarYearStart
        {
            get
            {
                // Always written as yyyy-MM-dd, whatever the date format it was read from.
                return (_calendarYearStart.HasValue) ? _calendarYearStart.Value.ToString("yyyy-MM-dd") : null; ;
            }
            set
            {

                // Parsed with the current culture. A null clears the date, an empty string throws,
                // and a date-time value loses its time on the next read.
                _calendarYearStart = (value == null ? null : (DateTime?)Convert.ToDateTime(value));
            }
        }
        private DateTime? _calendarYearEnd;

        public string CalendarYearEnd
        {
            get
            {
                return (_calendarYearEnd.HasValue) ? _calendarYearEnd.Value.ToString("yyyy-MM-dd") : null; ;
            }
            set
            {

                // Same parsing rules as CalendarYearStart.
                _calendarYearEnd = (value == null ? null : (DateTime?)Convert.ToDateTime(value));
            }
        }

        public string ProductNameShort { get; set; }

        public string ProductNameLong { get; set; }

        public SystemSetupModel SystemSetup { get; set; }

        public AppPayrollModel Payroll { get; set; }

        public AppPaymentModel Payment { get; set; }

        public int PageSize { get; set; }

        public int PayrollsToShow { get; set; }

        public int PaymentsToShow { get; set; }
    }

    public class SystemPreferencesModel
    {
        public int LanguageId { get; set; }

        public int UpdateFrequencyId { get; set; }

        public string LastUpdateDate { get; set; }
    }

    public class LicensingModel
    {
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Setup io SSN utils
    /// </summary>
    public class SystemSetupModel
    {
        public bool IsFirstTimeUse { get; set; }

        public bool HelperToolDontShowMessage { get; set; }

        public SystemPreferencesModel Preferences { get; set; }

        public LicensingModel Licensing { get; set; }

        public bool PrintDateOnForms { get; set; }

        /// <summary>
        /// A fixed folder under the machine-wide application data path that cannot be set. On a
        /// typical system it is C:\ProgramData\RalmeVia\Backups.
        /// </summary>
        public string AutomaticBackupsPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),"RalmeVia\\Backups");
            }
        }

        public int NumberRoundDecimals { get; set; }

        /// <summary>
        /// A public field, not a property. Newtonsoft.Json still serializes public fields.
        /// </summary>
        public bool MaskSSN;
    }

    public class AppPayrollPreferencesModel
    {
        public bool IncludeTipsLine2APRUnemployment { get; set; }

        public bool IncludeTipsLine2BPRDisability { get; set; }

        public bool IncludeCafeteriaW2PR { get; set; }

        public bool DoNotIncludeTipsCFSE { get; set; }
    }


    /// <summary>
    /// Yearly payroll limits and rates. The wage bases are whole numbers stored as ints, while the
    /// percentages are doubles.
    /// </summary>
    public class AppPayrollValuesModel
    {
        public int CalendarYear { get; set; }

        /// <summary>
        /// Maximum base wage allowed
        /// </summary>
        public int SSMaximumBaseWage { get; set; }

        /// <summary>
        /// CODA plans maximum base wage allowed
        /// </summary>
        public int CODAPlansMaximumAmount { get; set; }

        /// <summary>
        /// Percentage for employer
        /// </summary>
        public double EmployerSSPercentage { get; set; }

        /// <summary>
        /// Percentage for employee
        /// </summary>
        public double EmployeeSSPercentage { get; set; }

        /// <summary>
        /// Percentage for medicare
        /// </summary>
        public double MedicarePercentage { get; set; }

        /// <summary>
        /// Maximum base wage allowed for unemployment
        /// </summary>
        public int LocalUnemploymentMaximumWageBase { get; set; }

        /// <summary>
        /// Maximum base wage allowed for disability
        /// </summary>
        public int LocalDisabilityMaximumWageBase { get; set; }

        /// <summary>
        /// Percentage for FUTA
        /// </summary>
        public double FUTAPercentage { get; set; }

        /// <summary>
        /// Withholding percentage for 480.VI and VII contractors
        /// </summary>
        public double N480_6BWithholdingDefaultPercentage { get; set; }

        /// <summary>
        /// Minimum base wage for medicare plus
        /// </summary>
        public double MedicarePlusMinimumWageBase { get; set; }

        /// <summary>
        /// Percentage for medicare plus
        /// </summary>
        public double MedicarePlusPerc { get; set; }
    }

    public class AppPayrollModel
    {
        public AppPayrollPreferencesModel Preferences { get; set; }

        public AppPayrollValuesModel Values { get; set; }
    }

    public class AppPaymentModel
    {
        public double WithholdingPercentage { get; set; }

        public double WithholdingBase { get; set; }
    }

    /// <summary>
    /// Carries an unlock code.
    /// </summary>
    public class UnlockCodeModel
    {
        public string UnlockCode { get; set; }
    }

    /// <summary>
    /// AccountNumber &lt;-&gt; ES Password
    /// Email          &lt;-&gt; ES ID
    /// </summary>
    public class ActiveLicenseModel
    {
        public string AccountNumber { get; set; }

        /// <summary>
        /// By default is the Cloud Id.
        /// </summary>
        public string Email { get; set; }
    }
}
