/*
 * Holds one payroll record for editing. The constructor creates the four nested amount groups so
 * none is null, and the pay date is kept as a nullable DateTime behind a yyyy-MM-dd string.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using System;
using System.Globalization;

namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollEditModel
    {
        private DateTime? _payDate;

        public PayrollEditModel()
        {
            Taxable = new PayrollTaxableModel();
            NonTaxable = new PayrollNonTaxableModel();
            Deductions = new PayrollDeductionsModel();
            Informational = new PayrollInformationalModel();
        }

        public string Id { get; set; }

        public string PayDate
        {
            get
            {
                if (_payDate == null) return null;

                return this._payDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                DateTime dt;
                // Null, empty, or text that Config.EnglishCulture cannot parse all give null
                // without throwing. Whitespace passes the empty check but fails the parse, so it
                // also ends up null.
                if (!String.IsNullOrEmpty(value) && DateTime.TryParse(value, Config.EnglishCulture, DateTimeStyles.None, out dt))
                {
                    this._payDate = dt;
                }
                else
                {
                    this._payDate = null;
                }
            }
        }

        public string ReferenceNo { get; set; }
        public PayrollTaxableModel Taxable { get; set; }
        public PayrollNonTaxableModel NonTaxable { get; set; }
        public PayrollDeductionsModel Deductions { get; set; }
        public PayrollInformationalModel Informational { get; set; }
        /// <summary>
        /// GrossIncome and NetIncome are plain stored doubles; nothing here derives them from the
        /// nested groups.
        /// </summary>
        public double GrossIncome { get; set; }
        public double NetIncome { get; set; }
        public string EmployeeId { get; set; }
        public bool IsLocked { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
