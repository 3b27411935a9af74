/*
 * Carries a payroll calculation result with its amounts as strings and its pay date held
 * internally as a nullable DateTime.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollCalculationResultModel
    {
        DateTime? _payDate;

        /// <summary>
        /// Reads back as year-month-day and drops any time part; null or empty input clears it, and
        /// any other text goes through Convert.ToDateTime, which uses the current culture and
        /// throws FormatException when it cannot parse.
        /// </summary>
        public string PayDate
        {
            get
            {
                if (!_payDate.HasValue)
                {
                    return null;
                }

                return _payDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                _payDate = string.IsNullOrEmpty(value) ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }
        public string ReferenceNo { get; set; }
        public PayrollCalculationTaxableModel Taxable { get; set; }
        public PayrollCalculationNonTaxableModel NonTaxable { get; set; }
        public PayrollCalculationDeductionsModel Deductions { get; set; }
        public PayrollCalculationInformationalModel Informational { get; set; }
        public string EmployeeId { get; set; }
        public string GrossIncome { get; set; }
        public string NetIncome { get; set; }
        public bool IsLocked { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Id { get; set; }
        public bool CalculateDeductions { get; set; }
    }
}
