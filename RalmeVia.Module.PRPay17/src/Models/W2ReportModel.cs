/*
 * Flat row for W-2 reports. Employee identity, serial number and e-file confirmation are strings,
 * and every amount is a Decimal that report code can sum and format directly, unlike the string
 * amounts of W2DataModel.
 */
using RalmeVia.Module.PRPay17.Data.Indexes;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class W2ReportModel
    {
        public String Id { get; set; }
        public String EmployeeSocialSecurity { get; set; }
        public String EmployeeName { get; set; }
        public String EmployeeNumber { get; set; }
        public String EmployeeLocation { get; set; }
        /// <summary>
        /// Held as a raw string; unlike W2Model.SerialNumber, nothing here pads it to nine digits.
        /// </summary>
        public String SerialNumber { get; set; }
            
        public String ExemptSalaryCode { get; set; }
        /// <summary>
        /// Decimal fields default to 0 when unset, so a missing amount shows as zero rather than
        /// null.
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
        public Decimal SavingProgram { get; set; }
        public Decimal SocialSecurityWages { get; set; }
        public Decimal SocialSecurity { get; set; }
        public Decimal MedicareWages { get; set; }
        public Decimal Medicare { get; set; }
        public Decimal SSTips { get; set; }
        public Decimal UncollectedSSTaxTips { get; set; }
        public Decimal UncollectedMCTaxTips { get; set; }
        public String EFileConfirmationNumber { get; set; }
        public Decimal Law324A { get; set; }
        public String ExemptSalaryCodeA { get; set; }
    }
}
