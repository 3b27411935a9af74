/*
 * Holds one payroll entry for an employee: pay date, reference number, four amount sections, gross
 * and net income, and status values. The constructor sets ReferenceNo to empty and creates all
 * four sections.
 */
using System;
using System.Globalization;

namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class PayrollNewModel
    {
        private DateTime? _payDate;

        public PayrollNewModel()
        {
            ReferenceNo = string.Empty;
            Taxable = new PayrollTaxableModel();
            NonTaxable = new PayrollNonTaxableModel();
            Deductions = new PayrollDeductionsModel();
            Informational = new PayrollInformationalModel();
        }

        /// <summary>
        /// Exposed as a string but stored as a nullable date, so any accepted input reads back in
        /// yyyy-MM-dd form.
        /// </summary>
        public string PayDate
        {
            get { return _payDate?.ToString("yyyy-MM-dd"); }
            set
            {
                DateTime date;

                // Parsing uses Config.EnglishCulture. An empty or unparseable value clears the
                // stored date instead of keeping the previous one, and the getter then returns
                // null.
                if (!string.IsNullOrEmpty(value) && DateTime.TryParse(value, Config.EnglishCulture, DateTimeStyles.None, out date))
                    _payDate = date;
                else
                    _payDate = null;
            }
        }

        public string ReferenceNo { get; set; }

        public PayrollTaxableModel Taxable { get; set; }

        public PayrollNonTaxableModel NonTaxable { get; set; }

        public PayrollDeductionsModel Deductions { get; set; }

        public PayrollInformationalModel Informational { get; set; }

        public string EmployeeId { get; set; }

        public decimal GrossIncome { get; set; }

        public decimal NetIncome { get; set; }

        public bool IsLocked { get; set; }

        public DateTime CreatedOn { get; set; }

        public string Id { get; set; }

        public bool CalculateDeductions { get; set; }
    }
}
