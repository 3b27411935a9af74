/*
 * Models for a W-2C correction. W2CDataModel pairs original and corrected values for each employee
 * field, and W2CAmountInfoModel holds the original, corrected and difference amounts for one money
 * box. Employee id, number, location, address, inactive flag and email appear once, without an
 * original/correct pair.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class W2CDataModel
    {
        public String EmployeeId { get; set; }
        public String OriginalEmployeeFirstName { get; set; }
        public String OriginalEmployeeMiddleName { get; set; }
        public String CorrectEmployeeFirstName { get; set; }
        public String CorrectEmployeeMiddleName { get; set; }
        public String OriginalEmployeeLastName { get; set; }
        public String CorrectEmployeeLastName { get; set; }
        public String EmployeeNumber { get; set; }
        public String EmployeeLocation { get; set; }
        public Boolean InactiveEmployee { get; set; }
        public AddressModel EmployeeAddress { get; set; }
        public String OriginalEmployeeSocialSecurity { get; set; }
        public String CorrectEmployeeSocialSecurity { get; set; }
        public String OriginalEmployeeBirthDate { get; set; }
        public String CorrectEmployeeBirthDate { get; set; }
        /// <summary>
        /// Each amount is a W2CAmountInfoModel rather than a string, so one box carries both sides
        /// of the change.
        /// </summary>
        public W2CAmountInfoModel HealthPlan { get; set; }
        public W2CAmountInfoModel CharityContribution { get; set; }
        public W2CAmountInfoModel Wages { get; set; }
        public W2CAmountInfoModel Commissions { get; set; }
        public W2CAmountInfoModel Allowances { get; set; }
        public W2CAmountInfoModel Tips { get; set; }
        public W2CAmountInfoModel Total { get; set; }
        public W2CAmountInfoModel Reimbursement { get; set; }
        public W2CAmountInfoModel Withholding { get; set; }
        public W2CAmountInfoModel OtherRetirement { get; set; }
        public W2CAmountInfoModel CODA401K { get; set; }
        public W2CAmountInfoModel Law324 { get; set; }
        /// <summary>
        /// Exempt salary codes are plain original/correct string pairs, not W2CAmountInfoModel
        /// instances.
        /// </summary>
        public String OriginalExemptSalaryCode { get; set; }
        public String CorrectExemptSalaryCode { get; set; }
        public W2CAmountInfoModel SavingProgram { get; set; }
        public W2CAmountInfoModel SocialSecurityWages { get; set; }
        public W2CAmountInfoModel SocialSecurity { get; set; }
        public W2CAmountInfoModel MedicareWages { get; set; }
        public W2CAmountInfoModel Medicare { get; set; }
        public W2CAmountInfoModel SSTips { get; set; }
        public W2CAmountInfoModel UncollectedSSTaxTips { get; set; }
        public W2CAmountInfoModel UncollectedMCTaxTips { get; set; }
        public W2CAmountInfoModel Law324A { get; set; }
        public String OriginalExemptSalaryCodeA { get; set; }
        public String CorrectExemptSalaryCodeA { get; set; }
        public String EmployeeEmail { get; set; }
    }
    /// <summary>
    /// All three amounts are text, and nothing here computes Difference from the other two, so
    /// whoever fills the model must set it.
    /// </summary>
    public class W2CAmountInfoModel
    {
        public String OriginalAmount { get; set; }
        public String CorrectAmount { get; set; }
        public String Difference { get; set; }
    }
}
