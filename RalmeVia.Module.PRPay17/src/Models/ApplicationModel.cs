/*
 * Holds the module's application settings as plain nested objects. ApplicationModel carries
 * identity, calendar-year bounds and display counts, and points to system setup, payroll and
 * payment sub-models. Only the two calendar-year properties and the backups path contain logic;
 * every other member is a plain auto-property or field. The year bounds are stored as nullable
 * DateTime but exposed as strings, so they take and return text while keeping a parsed date.
 */
#region Using Directives

using System;
using System.IO;

#endregion

namespace RalmeVia.Module.PRPay17.Models
{
    public class ApplicationModel
    {
        public string Id { get; set; }
        public string Product { get; set; }
        public string Year { get; set; }
        public string Version { get; set; }
        public string ComputerId { get; set; }
        private DateTime? _calendarYearStart;
        /// <summary>
        /// The setter parses with Convert.ToDateTime under the current culture, and the getter
        /// formats the date back as yyyy-MM-dd, so any time part is dropped: setting "2017-01-01
        /// 08:30" reads back "2017-01-01". Null clears the date, while an empty or unparsable
        /// string throws FormatException and leaves the old value in place.
        /// </summary>
        public string CalendarYearStart
        {
            get
            {
                return _calendarYearStart == null ? null : _calendarYearStart.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                _calendarYearStart = value == null ? null : new DateTime?(Convert.ToDateTime(value));
            }
        }
        private DateTime? _calendarYearEnd;
        /// <summary>
        /// Follows the same parse-and-format rules as CalendarYearStart, and nothing checks that
        /// the end falls after the start.
        /// </summary>
        public string CalendarYearEnd
        {
            get
            {
                return _calendarYearEnd == null ? null : _calendarYearEnd.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                _calendarYearEnd = value == null ? null : new DateTime?(Convert.ToDateTime(value));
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

    public class SystemSetupModel
    {
        public bool IsFirstTimeUse { get; set; }
        public SystemPreferencesModel Preferences { get; set; }
        public LicensingModel Licensing { get; set; }
        public bool PrintDateOnForms { get; set; }
        public int NumberRoundDecimals { get; set; }

        public string AutomaticBackupsPath
        {
            get
            {
                // Recomputed on every read and has no setter. The folder is not created here.
                return Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ), "RalmeVia\\Backups" );
            }
        }

        /// <summary>
        /// A public field, not a property, so code that reflects over properties alone will not see
        /// it.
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

    public class AppPayrollValuesModel
    {
        public int CalendarYear { get; set; }
        public int SSMaximumBaseWage { get; set; }
        public int CODAPlansMaximumAmount { get; set; }
        public double EmployerSSPercentage { get; set; }
        public double EmployeeSSPercentage { get; set; }
        public double MedicarePercentage { get; set; }
        public int LocalUnemploymentMaximumWageBase { get; set; }
        public int LocalDisabilityMaximumWageBase { get; set; }
        public double FUTAPercentage { get; set; }
        public double N480_6BWithholdingDefaultPercentage { get; set; }
        public double MedicarePlusMinimumWageBase { get; set; }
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
}
