using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using RalmeVia.Module.PRPay16.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    /// <summary>
    /// Payroll preferences used within the App
    /// </summary>
    [Serializable]
    public class AppPayrollPreferences
    {
        /// <summary>
        /// IncludeTipsLine2 Boolen Value to Include in PR Unemployment
        /// </summary>
        public bool IncludeTipsLine2APRUnemployment { get; set; }

        /// <summary>
        /// IncludeTipsLine2 Boolen Value to Include in PR Disability
        /// </summary>
        public bool IncludeTipsLine2BPRDisability { get; set; }

        /// <summary>
        /// IncludeCafeteriaW2PR Boolen Value to Include in PR Cafeteria
        /// </summary>
        public bool IncludeCafeteriaW2PR { get; set; }


        /// <summary>
        /// DoNotIncludeTipsCFSE Boolen Value to leave Tips out of CFSE
        /// </summary>
        public bool DoNotIncludeTipsCFSE { get; set; }

    }

    /// <summary>
    /// Payroll Values to be used within the App 
    /// </summary>
    [Serializable]
    public class AppPayrollValues
    {

        /// <summary>
        /// 2013, 2014, etc.
        /// </summary>
        public int CalendarYear { get; set; }

        /// <summary>
        /// Maximum Wage Base
        /// </summary>
        public int SSMaximumBaseWage { get; set; }

        /// <summary>
        /// Upper limit for amounts put into CODA plans; stored as a whole number like the other
        /// wage bases.
        /// </summary>
        public int CODAPlansMaximumAmount { get; set; }
        
        /// <summary>
        /// Employer SS Percentage
        /// </summary>
        public decimal EmployerSSPercentage { get; set; }

        /// <summary>
        /// Employee SS Percentage
        /// </summary>
        public decimal EmployeeSSPercentage { get; set; }

        /// <summary>
        /// Medicare Percentage
        /// </summary>
        public decimal MedicarePercentage { get; set; }

        /// <summary>
        /// Wage base limit for local unemployment; wages above it are taken to add nothing further.
        /// </summary>
        public int LocalUnemploymentMaximumWageBase { get; set; }

        /// <summary>
        /// Wage base limit for local disability, kept apart from the unemployment base so each can
        /// change on its own.
        /// </summary>
        public int LocalDisabilityMaximumWageBase { get; set; }

        /// <summary>
        /// FUTA Percentage
        /// </summary>
        public decimal FUTAPercentage { get; set; }
        
        /// <summary>
        /// N480_6BWithholdingDefaultPercentage
        /// </summary>
        public decimal N480_6BWithholdingDefaultPercentage { get; set; }

        /// <summary>
        /// MedicarePlusMinimumWageBase
        /// </summary>
        public decimal MedicarePlusMinimumWageBase { get; set; }

        /// <summary>
        /// MedicarePlusPerc
        /// </summary>
        public decimal MedicarePlusPerc { get; set; }
    }

    /// <summary>
    /// Payroll
    /// </summary>
    [Serializable]
    public class AppPayroll
    {
        /// <summary>
        /// Not set by a constructor, so it stays null until assigned or loaded.
        /// </summary>
        public AppPayrollPreferences Preferences { get; set; }

        /// <summary>
        /// Not set by a constructor, so callers must allow for null before reading the rates.
        /// </summary>
        public AppPayrollValues Values { get; set; }
    }
}
