/*
 * Flat row for reports that mix W-2 and W-2C records, with W2Type telling them apart. Amounts are
 * Decimals. Amends, AmendedBy, OriginalSerialNumber and ReasonForChange carry amendment details
 * next to the usual employee and amount columns.
 */
using RalmeVia.Module.PRPay17.Data.Indexes;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class W2W2CReportModel
    {
        public String Id { get; set; }
        public String W2Type { get; set; }
        public String EmployeeSocialSecurity { get; set; }
        public String EmployeeName { get; set; }
        public String EmployeeNumber { get; set; }
        /// <summary>
        /// Unlike W2CDataModel, each amount is a single Decimal, so a row holds one set of figures
        /// rather than original, corrected and difference values.
        /// </summary>
        public Decimal HealthPlan { get; set; }
        public Decimal CharityContribution { get; set; }
        public Decimal Wages { get; set; }
        public Decimal Commissions { get; set; }
        public Decimal Allowances { get; set; }
        public Decimal Tips { get; set; }
        public Decimal Total { get; set; }
        public Decimal Reimbursement { get; set; }
        public Decimal Withholding { get; set; }
        public Decimal OtherRetirement { get; set; }
        public Decimal CODA401K { get; set; }
        public Decimal Law324 { get; set; }
        public String ExemptSalaryCode { get; set; }
        public Decimal SavingProgram { get; set; }
        public Decimal SocialSecurityWages { get; set; }
        public Decimal SocialSecurity { get; set; }
        public Decimal MedicareWages { get; set; }
        public Decimal Medicare { get; set; }
        public Decimal SSTips { get; set; }
        public Decimal UncollectedSSTaxTips { get; set; }
        public Decimal UncollectedMCTaxTips { get; set; }
        public String EmployeeLocation { get; set; }
        public Boolean InactiveEmployee { get; set; }
        /// <summary>
        /// OriginalSerialNumber sits beside SerialNumber, so a row can show both numbers.
        /// </summary>
        public String OriginalSerialNumber { get; set; }
        public String SerialNumber { get; set; }
        public String EFileConfirmationNumber { get; set; }
        public Boolean Submitted { get; set; }
        public String Amends { get; set; }
        public String AmendedBy { get; set; }
        /// <summary>
        /// CreatedOn is a non-nullable DateTime, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime CreatedOn { get; set; }
        public String ReasonForChange { get; set; }
        public String ExemptSalaryCodeA { get; set; }
        public Decimal Law324A { get; set; }
    }
}
