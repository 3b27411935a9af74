/*
 * Holds W-2 report rows in two shapes. W2W2CReportModel adds type, submission, amendment links,
 * creation time and reason for change; W2ReportModel is a narrower form without them. Both keep
 * employee identity, income and deduction amounts, Social Security and Medicare wages and taxes,
 * tip figures and a RemunerationPayments entity reference. Neither class computes anything, so
 * every total and code is stored as assigned.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    /// <summary>
    /// One row can point to another through Amends and AmendedBy, and nothing here checks that the
    /// linked ids exist.
    /// </summary>
    public class W2W2CReportModel
    {
        public string Id { get; set; }
        public string W2Type { get; set; }
        public string EmployeeSocialSecurity { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeNumber { get; set; }
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        /// <summary>
        /// Stored as given; nothing in this class derives it from Wages, Commissions, Allowances or
        /// Tips.
        /// </summary>
        public decimal Total { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Withholding { get; set; }

        public decimal OtherRetirement { get; set; }

        public decimal CODA401K { get; set; }
        /// <summary>
        /// Law324 sits beside Law324A and Law324B, each split amount with its own exempt code, and
        /// nothing here makes Law324 equal their sum.
        /// </summary>
        public decimal Law324 { get; set; }

        public string ExemptSalaryCode { get; set; }
        public decimal SavingProgram { get; set; }

        /// <summary>
        /// Wage bases and tax amounts are separate fields; e.g. SocialSecurity is not derived from
        /// SocialSecurityWages here.
        /// </summary>
        public decimal SocialSecurityWages { get; set; }
        public decimal SocialSecurity { get; set; }

        public decimal MedicareWages { get; set; }
        public decimal Medicare { get; set; }

        public decimal SSTips { get; set; }
        public decimal UncollectedSSTaxTips { get; set; }
        public decimal UncollectedMCTaxTips { get; set; }

        public string EmployeeLocation { get; set; }
        public bool InactiveEmployee { get; set; }
        public string OriginalSerialNumber { get; set; }
        public string SerialNumber { get; set; }
        public string EFileConfirmationNumber { get; set; }

        /// <summary>
        /// A plain flag, independent of EFileConfirmationNumber, which may be null either way.
        /// </summary>
        public bool Submitted { get; set; }

        public string Amends { get; set; }
        public string AmendedBy { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime CreatedOn { get; set; }
        public string ReasonForChange { get; set; }

        public decimal Law324A { get; set; }
        public string ExemptSalaryCodeA { get; set; }

        public decimal Law324B { get; set; }
        public string ExemptSalaryCodeB { get; set; }

        /// <summary>
        /// Holds a reference to a data entity type rather than a report model, so this row shares
        /// that object with whatever assigned it.
        /// </summary>
        public W2RemunerationPayments RemunerationPayments { get; set; }
    }

    /// <summary>
    /// Has no W2Type, Submitted, amendment or creation fields, and unlike W2W2CReportModel it has
    /// no OriginalSerialNumber or InactiveEmployee.
    /// </summary>
    public class W2ReportModel
    {
        public string Id { get; set; }
        public string EmployeeSocialSecurity { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeNumber { get; set; }

        public string EmployeeLocation { get; set; }
        public string SerialNumber { get; set; }
        public string ExemptSalaryCode { get; set; }
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        public decimal Total { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Withholding { get; set; }

        public decimal OtherRetirement { get; set; }

        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }

        public decimal SavingProgram { get; set; }

        public decimal SocialSecurityWages { get; set; }
        public decimal SocialSecurity { get; set; }
        public decimal MedicareWages { get; set; }
        public decimal Medicare { get; set; }
        public decimal SSTips { get; set; }
        public decimal UncollectedSSTaxTips { get; set; }
        public decimal UncollectedMCTaxTips { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public decimal Law324A { get; set; }
        public string ExemptSalaryCodeA { get; set; }

        public decimal Law324B { get; set; }
        public string ExemptSalaryCodeB { get; set; }

        /// <summary>
        /// The same kind of entity reference as in W2W2CReportModel; readers must handle a null
        /// value.
        /// </summary>
        public W2RemunerationPayments RemunerationPayments { get; set; }
    }
}
