/*
 * Holds one employee's payroll entry for a pay date. It pairs company and employee identity with
 * grouped taxable, non-taxable, deduction and informational amounts.
 */
using System;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    /// <summary>
    /// Declared without an access modifier, so it is internal and visible only inside this
    /// assembly.
    /// </summary>
    class PayrollReport : RavenEntity
    {
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }

        public string EIN { get; set; }
        public string EmployeeNo { get; set; }
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string ExemptCode { get; set; }
        public DateTime PayDate { get; set; }
        public string ReferenceNo { get; set; }
        public PayrollTaxable Taxable { get; set; }
        public PayrollNonTaxable NonTaxable { get; set; }
        public PayrollDeductions Deductions { get; set; }
        public PayrollInformational Informational { get; set; }
        public string EmployeeId { get; set; }
        /// <summary>
        /// The lock and inactive flags are stored values that this class does not enforce.
        /// </summary>
        public bool IsLocked { get; set; }
        public bool IsInactive { get; set; }
    }
}
