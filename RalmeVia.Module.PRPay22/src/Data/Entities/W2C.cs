/*
 * Holds a correction record for one employee's wage statement. W2C owns a W2CData whose identity
 * fields come in Original/Correct pairs and whose amounts are W2CAmountInfo objects with an
 * original, a corrected and a difference value. The W2C constructor guarantees Data is non-null,
 * but W2CData has no constructor, so each amount object and RemunerationPayments starts null. A
 * W2CAmountInfo built from one amount represents an unchanged line, and nothing here recomputes
 * Difference when CorrectAmount later changes.
 */
using System;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// SerialNumber and OriginalSerialNumber are independent longs, and nothing here links them or
    /// checks that they are unique.
    /// </summary>
    public class W2C : RavenEntity
    {
        public string CompanyId { get; set; }

        public string AmendedBy { get; set; }

        public string Amends { get; set; }

        public long SerialNumber { get; set; }

        public long OriginalSerialNumber { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public string ReasonForChange { get; set; }

        public W2CData Data { get; set; }

        /// <summary>
        /// Data is created here so callers can write its fields at once, but its own nested objects
        /// are still null.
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
        /// Unlike the name, social security and birth date fields, the address has no
        /// original/correct pair.
        /// </summary>
        public Address EmployeeAddress { get; set; }

        public string OriginalEmployeeSocialSecurity { get; set; }

        public string CorrectEmployeeSocialSecurity { get; set; }

        /// <summary>
        /// Nullable, so an unknown birth date stays null rather than taking the DateTime default.
        /// </summary>
        public DateTime? OriginalEmployeeBirthDate { get; set; }

        public DateTime? CorrectEmployeeBirthDate { get; set; }

        /// <summary>
        /// Each amount object is null until assigned, so readers must check before reading
        /// OriginalAmount.
        /// </summary>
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

        public W2CAmountInfo Law324B { get; set; }

        public string OriginalExemptSalaryCodeB { get; set; }

        public string CorrectExemptSalaryCodeB { get; set; }

        public W2CRemunerationPayments RemunerationPayments { get; set; }
    }

    /// <summary>
    /// Each category is a separate bool, and nothing here keeps only one of them true. Others,
    /// OthersSelection and HoursWorked are free strings.
    /// </summary>
    public class W2CRemunerationPayments
    {
        public bool ServicesRenderedQualifiedPhysicianAct142017 { get; set; }

        public bool DomesticServices { get; set; }

        public bool ServicesRenderedInAgriculturalLabor { get; set; }

        public bool ServicesRenderedByMinisterOrMemberOfReligiousOrder { get; set; }

        public bool HealthProfessionalsUnderCC2001 { get; set; }

        public bool DirectEmployment { get; set; }

        public string Others { get; set; }

        public string OthersSelection { get; set; }

        public string EIN { get; set; }

        public string HoursWorked { get; set; }
    }

    /// <summary>
    /// The parameterless constructor leaves OriginalAmount at 0 and CorrectAmount and Difference
    /// null, whereas the other constructor fills all three.
    /// </summary>
    public class W2CAmountInfo
    {
        public decimal OriginalAmount { get; set; }

        public decimal? CorrectAmount { get; set; }

        public decimal? Difference { get; set; }

        public W2CAmountInfo()
        {}

        /// <summary>
        /// Seeds an unchanged line: new W2CAmountInfo(1500m) gives OriginalAmount 1500,
        /// CorrectAmount 1500 and Difference 0. Later edits to CorrectAmount do not update
        /// Difference.
        /// </summary>
        public W2CAmountInfo(decimal originalAmount)
        {
            OriginalAmount = originalAmount;
            CorrectAmount = originalAmount;
            Difference = 0;
        }
    }
}
