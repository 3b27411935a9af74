/*
 * Holds an editable payroll record built from taxable, non-taxable, deduction and informational
 * sections. The constructor creates each section. PayDate parses input with Config.EnglishCulture
 * into a nullable DateTime. Gross and net income are doubles, unlike the decimal section amounts.
 */
using RalmeVia.Config;
using System;
using System.Globalization;

namespace RalmeVia.Module.PRPay22.Models.Payroll
{
    public class PayrollEditModel
    {
        private DateTime? _payDate;

        public PayrollEditModel()
        {
            this.Taxable = new PayrollTaxableModel();
            this.NonTaxable = new PayrollNonTaxableModel();
            this.Deductions = new PayrollDeductionsModel();
            this.Informational = new PayrollInformationalModel();
        }

        public string Id { get; set; }
        public string PayDate 
        { 
            get
            {
                return this._payDate.HasValue ? this._payDate.Value.ToString("yyyy-MM-dd") : null;
            } 
            set
            {
                DateTime outPayDate;

                // Null, empty or unparseable text clears the date without throwing. "03/15/2022"
                // is stored and read back as "2022-03-15".
                if (!String.IsNullOrEmpty(value) && 
                    DateTime.TryParse(value, Config.EnglishCulture, DateTimeStyles.None, out outPayDate))
                {
                    this._payDate = outPayDate;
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
        /// These are double, while PayrollNewModel holds the same values as decimal.
        /// </summary>
        public double GrossIncome { get; set; }
        public double NetIncome { get; set; }

        public string EmployeeId { get; set; }

        public bool IsLocked { get; set; }

        public DateTime CreatedOn { get; set; }
    }
}
