/*
 * Stores a wage statement for each employee, linked to its company and carrying a flat snapshot of
 * employee identity and amounts in W2Data. AmendedBy holds the id of the amending document.
 * SerialNumber is a 64-bit number, and the e-file confirmation number is text.
 * ThirdPartyInformation is a separate small model with a name, phone and PIN.
 */
using System;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class W2 : RavenEntity
    {
        public string CompanyId { get; set; }
        public W2Data Data { get; set; }

        /// <summary>
        /// Id of the Form W2c that amended this Form W2
        /// </summary>
        public string AmendedBy { get; set; }

        public long SerialNumber { get; set; }

        public string EFileConfirmationNumber { get; set; }
    }

    public class W2Data
    {
        public string EmployeeId { get; set; }
        public string EmployeeFirstName { get; set; }
        public string EmployeeMiddleName { get; set; }
        public string EmployeeLastName { get; set; }
        public string EmployeeNumber { get; set; }
        public string EmployeeLocation { get; set; }
        public Address EmployeeAddress { get; set; }
        public string EmployeeSocialSecurity { get; set; }
        public bool InactiveEmployee { get; set; }

        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }

        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        /// <summary>
        /// Total is stored as given, not summed from the income fields above.
        /// </summary>
        public decimal Total { get; set; }

        public decimal Reimbursement { get; set; }
        public decimal Withholding { get; set; }
        public decimal OtherRetirement { get; set; }
        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }
        /// <summary>
        /// Law324 and Law324A each have their own exempt salary code string.
        /// </summary>
        public string ExemptSalaryCode { get; set; }
        public decimal SavingProgram { get; set; }

        public decimal SocialSecurityWages { get; set; }
        public decimal SocialSecurity { get; set; }
        public decimal MedicareWages { get; set; }
        public decimal Medicare { get; set; }
        public decimal SSTips { get; set; }
        public decimal UncollectedSSTaxTips { get; set; }
        public decimal UncollectedMCTaxTips { get; set; }
        public decimal Law324A { get; set; }
        public string ExemptSalaryCodeA { get; set; }
        /// <summary>
        /// Nullable, so a missing birth date stays null instead of default(DateTime).
        /// </summary>
        public DateTime? EmployeeBirthDate { get; set; }
        public string EmployeeEmail { get; set; }
    }

    public class ThirdPartyInformation
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string PIN { get; set; }
    }
}
