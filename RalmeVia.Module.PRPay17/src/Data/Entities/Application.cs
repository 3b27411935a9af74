/*
 * Plain settings records for the application, stored as a RavenEntity: product and calendar-year
 * details, nested setup and preferences objects, and a set of integer counts. None of these
 * classes holds logic, so every rule about their values lives in the code that reads them.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities
{
    using RalmeVia.Data;

    using System;

    public class Application : RavenEntity
    {
        public string Product { get; set; }

        public string Year { get; set; }

        public string Version { get; set; }

        public DateTime CalendarYearStart { get; set; }

        public DateTime CalendarYearEnd { get; set; }

        public string ProductNameShort { get; set; }

        public string ProductNameLong { get; set; }

        public SystemSetup SystemSetup { get; set; }

        public AppPayroll Payroll { get; set; }

        public AppPayment Payment { get; set; }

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
        /// Held as a string rather than a DateTime, so any parsing or comparison of this value is
        /// left to callers.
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

        public SystemPreferences Preferences { get; set; }

        public bool PrintDateOnForms { get; set; }

        /// <summary>
        /// An integer count of decimals; nothing here limits its range.
        /// </summary>
        public int NumberRoundDecimals { get; set; }

        public bool MaskSSN { get; set; }
    }
}
