/*
 * Models a corrected W-2 stored as a RavenEntity: a header with company, linking and serial
 * fields, and a W2CData payload that pairs original and correct employee details and holds each
 * money box as a W2CAmountInfo with original, correct and difference values.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities
{
    using RalmeVia.Data;

    using System;

    public class W2C : RavenEntity
    {
        public string CompanyId { get; set; }

        public string AmendedBy { get; set; }

        public string Amends { get; set; }

        public long SerialNumber { get; set; }

        /// <summary>
        /// Separate from SerialNumber; nothing here relates the two values.
        /// </summary>
        public long OriginalSerialNumber { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public string ReasonForChange { get; set; }
        
        public W2CData Data { get; set; }

        /// <summary>
        /// Creating Data in the constructor means a new W2C never has a null payload, though every
        /// amount box inside it starts null.
        /// </summary>
        public W2C()
        {
            Data = new W2CData();
        }
    }

    public class W2CData
    {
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
        /// A single address with no original and correct pair, unlike the name, SSN and birth date
        /// fields.
        /// </summary>
        public Address EmployeeAddress { get; set; }

        public string OriginalEmployeeSocialSecurity { get; set; }

        public string CorrectEmployeeSocialSecurity { get; set; }

        /// <summary>
        /// Nullable, so a birth date can be left absent on either side.
        /// </summary>
        public DateTime? OriginalEmployeeBirthDate { get; set; }

        public DateTime? CorrectEmployeeBirthDate { get; set; }

        public W2CAmountInfo HealthPlan { get; set; }

        public W2CAmountInfo CharityContribution { get; set; }

        public W2CAmountInfo Wages { get; set; }

        public W2CAmountInfo Commissions { get; set; }

        public W2CAmountInfo Allowances { get; set; }

        public W2CAmountInfo Tips { get; set; }

        public W2CAmountInfo Total { get; set; }

        public W2CAmountInfo Reimbursement { get; set; }

        public W2CAmountInfo Withholding { get; set; }

        public W2CAmountInfo OtherRetirement { get; set; }

        public W2CAmountInfo CODA401K { get; set; }

        public W2CAmountInfo Law324 { get; set; }

        public string OriginalExemptSalaryCode { get; set; }

        public string CorrectExemptSalaryCode { get; set; }

        public W2CAmountInfo SavingProgram { get; set; }

        public W2CAmountInfo SocialSecurityWages { get; set; }

        public W2CAmountInfo SocialSecurity { get; set; }

        public W2CAmountInfo MedicareWages { get; set; }

        public W2CAmountInfo Medicare { get; set; }

        public W2CAmountInfo SSTips { get; set; }

        public W2CAmountInfo UncollectedSSTaxTips { get; set; }

        public W2CAmountInfo UncollectedMCTaxTips { get; set; }

        public W2CAmountInfo Law324A { get; set; }

        public string OriginalExemptSalaryCodeA { get; set; }

        public string CorrectExemptSalaryCodeA { get; set; }
        
        public string EmployeeEmail { get; set; }
    }

    public class W2CAmountInfo
    {
        public decimal OriginalAmount { get; set; }

        /// <summary>
        /// Nullable, so a box built with the parameterless constructor has no correct amount or
        /// difference until one is set.
        /// </summary>
        public decimal? CorrectAmount { get; set; }

        public decimal? Difference { get; set; }

        /// <summary>
        /// Leaves OriginalAmount at 0 and CorrectAmount and Difference null.
        /// </summary>
        public W2CAmountInfo()
        {
            
        }

        /// <summary>
        /// Starts a box with no change: an original of 500 gives CorrectAmount 500 and Difference
        /// 0. Difference is not recomputed later when CorrectAmount is edited.
        /// </summary>
        public W2CAmountInfo(decimal originalAmount)
        {
            OriginalAmount = originalAmount;
            CorrectAmount = originalAmount;
            decimal diffAmount = 0;
            Difference = diffAmount;
        }
    }
}
