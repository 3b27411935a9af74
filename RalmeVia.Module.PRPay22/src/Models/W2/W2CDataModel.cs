/*
 * Employee data for a W-2c. It pairs original and corrected values for names, social security
 * number and birth date. Each amount is a W2CAmountInfoModel carrying original, corrected and
 * difference. No property is initialised here, so the amount objects and the address are null
 * until set.
 */
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Models.W2
{
    public class W2CDataModel
    {
        #region Employee Information

        public string EmployeeId { get; set; }

        public string OriginalEmployeeFirstName { get; set; }

        public string OriginalEmployeeMiddleName { get; set; }

        public string CorrectEmployeeFirstName { get; set; }

        public string CorrectEmployeeMiddleName { get; set; }

        public string OriginalEmployeeLastName { get; set; }

        public string CorrectEmployeeLastName { get; set; }

        public string EmployeeNumber { get; set; }

        public string EmployeeLocation { get; set; }

        public bool InactiveEmployee { get; set; }

        /// <summary>
        /// A single address with no original/corrected pair, unlike the name and identity fields.
        /// </summary>
        public AddressModel EmployeeAddress { get; set; }

        public string OriginalEmployeeSocialSecurity { get; set; }

        public string CorrectEmployeeSocialSecurity { get; set; }

        public string OriginalEmployeeBirthDate { get; set; }

        public string CorrectEmployeeBirthDate { get; set; }

        #endregion

        #region Amounts

        /// <summary>
        /// From here each amount is one W2CAmountInfoModel, so a caller fills all three parts of
        /// every amount it reports.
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
        /// Exempt salary codes are plain original/corrected string pairs. Law324, Law324A and
        /// Law324B each have their own pair.
        /// </summary>
        public string OriginalExemptSalaryCode { get; set; }

        public string CorrectExemptSalaryCode { get; set; }

        public W2CAmountInfoModel SavingProgram { get; set; }

        public W2CAmountInfoModel SocialSecurityWages { get; set; }

        public W2CAmountInfoModel SocialSecurity { get; set; }

        public W2CAmountInfoModel MedicareWages { get; set; }

        public W2CAmountInfoModel Medicare { get; set; }

        public W2CAmountInfoModel SSTips { get; set; }

        public W2CAmountInfoModel UncollectedSSTaxTips { get; set; }

        public W2CAmountInfoModel UncollectedMCTaxTips { get; set; }

        public W2CAmountInfoModel Law324A { get; set; }

        public string OriginalExemptSalaryCodeA { get; set; }

        public string CorrectExemptSalaryCodeA { get; set; }
        
        /// <summary>
        /// A single value with no original/corrected pair.
        /// </summary>
        public string EmployeeEmail { get; set; }

        public W2CAmountInfoModel Law324B { get; set; }

        public string OriginalExemptSalaryCodeB { get; set; }

        public string CorrectExemptSalaryCodeB { get; set; }

        /// <summary>
        /// Type W2CRemunerationPayments comes from the data entities.
        /// </summary>
        public W2CRemunerationPayments RemunerationPayments { get; set; }

        #endregion
    }
}
