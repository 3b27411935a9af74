/*
 * Holds the payload for a new or saved payroll. The constructor sets ReferenceNo to an empty
 * string and creates the four amount sections, so none of them starts null. PayDate parses with
 * Config.EnglishCulture and reads back as yyyy-MM-dd. Gross and net income are decimal here, and
 * CalculateDeductions carries a caller's choice without being read in this class.
 */
using Nancy.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Globalization;

namespace RalmeVia.Module.PRPay22.Models.Payroll
{
    public class PayrollNewModel
    {

        private DateTime? _payDate;

        public PayrollNewModel()
        {
            // Starts as an empty string rather than null.
            this.ReferenceNo = string.Empty;

            this.Taxable         = new PayrollTaxableModel();
            this.NonTaxable      = new PayrollNonTaxableModel();
            this.Deductions      = new PayrollDeductionsModel();
            this.Informational   = new PayrollInformationalModel();
        }

        public string PayDate 
        {
            get
            {
                return this._payDate.HasValue ? this._payDate.Value.ToString("yyyy-MM-dd") : null;
            } 
            set
            {
                DateTime outPayDate;

                // Null, empty or unparseable text leaves the date null without throwing.
                // "1/5/2022" is taken month-first by the English culture and reads "2022-01-05".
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

        public string EmployeeId { get; set; }

        /// <summary>
        /// Decimal here but double in PayrollEditModel, so moving values between the two converts
        /// them.
        /// </summary>
        public decimal GrossIncome { get; set; }
        public decimal NetIncome { get; set; }

        public bool IsLocked { get; set; }

        public DateTime CreatedOn { get; set; }


        public string Id { get; set; }

        public bool CalculateDeductions { get; set; }

        
    }
}
