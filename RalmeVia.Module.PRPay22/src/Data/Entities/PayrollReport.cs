/*
 * Stores one paycheck for one employee of a company. It holds the employee's identity and exempt
 * codes, the pay date and reference number, and amounts grouped into taxable, non-taxable,
 * deduction and informational parts. The class is internal, so only code in this module's assembly
 * can use it.
 */
using System;
using RalmeVia.Data;


namespace RalmeVia.Module.PRPay22.Data.Entities
{
    internal class PayrollReport : RavenEntity
    {
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }

        // Employee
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
        public string ExemptCodeA { get; set; }
        public string ExemptCodeB { get; set; }

        // Paycheck
        public DateTime PayDate { get; set; }
        public string ReferenceNo { get; set; }
        public PayrollTaxable Taxable { get; set; }
        public PayrollNonTaxable NonTaxable { get; set; }
        public PayrollDeductions Deductions { get; set; }
        public PayrollInformational Informational { get; set; }
        // Internal
        public string EmployeeId { get; set; }
        /// <summary>
        /// IsLocked and IsInactive are plain flags; nothing in this class blocks changes when they
        /// are set.
        /// </summary>
        public bool IsLocked { get; set; }
        public bool IsInactive { get; set; }

    }
}
