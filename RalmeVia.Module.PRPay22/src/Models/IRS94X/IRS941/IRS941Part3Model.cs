/*
 * Holds the final-return and seasonal-employer flags and the credit and line amounts of a
 * quarterly return's third part. A string form is kept for the result view. The final deposit date
 * is stored as a nullable DateTime but exposed as a string: it is parsed with
 * Config.EnglishCulture on set and written back as yyyy-MM-dd on get. IRS941Part3ResultModel
 * mirrors the members with every amount as a string.
 */
using RalmeVia.Utils;
using System;
using System.Globalization;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS941
{
    public class IRS941Part3Model
    {
        /// <summary>
        /// A null value here means no final deposit date.
        /// </summary>
        private DateTime? _finalDepositDate;

        public bool FinalReturn { get; set; }
        public bool SeasonalEmployer { get; set; }

        public string FinalDepositDate
        {
            // Returns null when no date is held. Any time part is dropped, so setting "2022-03-15
            // 10:30" reads back as "2022-03-15".
            get { return _finalDepositDate?.ToString("yyyy-MM-dd"); }
            set
            {
                DateTime date;
                // Null, blank or unparseable input clears the date instead of throwing, so a bad
                // value silently wipes any date set before.
                if (!string.IsNullOrWhiteSpace(value)
                    && DateTime.TryParse(
                        value,
                        Config.EnglishCulture,
                        DateTimeStyles.None,
                        out date))
                {
                    _finalDepositDate = date;
                }
                else
                {
                    _finalDepositDate = null;
                }
            }
        }

        public decimal QualifiedHealthPlanSickLeave { get; set; }
        public decimal QualifiedHealthPlanFamilyLeave { get; set; }
        public decimal QualifiedWagesEmployeeRetentionCredit { get; set; }
        public decimal QualifiedHealthPlanOnLine21 { get; set; }
        public decimal CreditForm5884C { get; set; }
        public decimal QualifiedWagesPaidMarch13 { get; set; }
        public decimal WagesReportedLine24 { get; set; }
        public bool Line18B { get; set; }
        public decimal Line26 { get; set; }
        public decimal Line27 { get; set; }
        public decimal Line28 { get; set; }
    }

    public class IRS941Part3ResultModel
    {
        public bool FinalReturn { get; set; }
        public bool SeasonalEmployer { get; set; }
        /// <summary>
        /// This is a plain string with no parsing, unlike the same member on IRS941Part3Model.
        /// </summary>
        public string FinalDepositDate { get; set; }
        public string QualifiedHealthPlanSickLeave { get; set; }
        public string QualifiedHealthPlanFamilyLeave { get; set; }
        public string QualifiedWagesEmployeeRetentionCredit { get; set; }
        public string QualifiedHealthPlanOnLine21 { get; set; }
        public string CreditForm5884C { get; set; }
        public string QualifiedWagesPaidMarch13 { get; set; }
        public string WagesReportedLine24 { get; set; }
        public bool Line18B { get; set; }
        public string Line26 { get; set; }
        public string Line27 { get; set; }
        public string Line28 { get; set; }
    }
}
