/*
 * Holds the entered and computed values of the 940 form, mostly as strings. Three enum choices are
 * written to JSON as their names through StringEnumConverter, and Schedule A, worksheet and tax
 * liability details sit in nested models.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS940FormModel
    {
        // Line 1:
        [JsonConverter(typeof(StringEnumConverter))]
        public WhereYouRequiredToPay WhereYouRequiredToPay { get; set; } = 0;
        // Line 3:
        public IRS940ScheduleAModel ScheduleA { get; set; }
        /// <summary>
        /// Booleans for kinds of payment, held separately from the PaymentsExemptFromFUTA amount
        /// string.
        /// </summary>
        public bool HasDependentCare { get; set; }
        public bool HasFringeBenefits { get; set; }
        public bool HasGroupTermLifeInsurance { get; set; }
        public bool HasOther { get; set; }
        public bool HasRetirement { get; set; }
        /// <summary>
        /// Amounts are strings, so arithmetic on them needs parsing, and the caller must handle an
        /// empty or null value.
        /// </summary>
        public string FUTATaxBeforeAdjustments { get; set; }
        // Line 4:
        public string PaymentsExemptFromFUTA { get; set; }
        // Line 5:
        public string PaymentsInExcessOf7000 { get; set; }
        // Line 6:
        public string Subtotal { get; set; }
        // Line 7:
        public string TotalPayments { get; set; }
        // Line 8:
        public string TotalTaxableFUTAWages { get; set; }
        // Line 9:
        [JsonConverter(typeof(StringEnumConverter))]
        public WagesExcludedFromStateUnempTax WagesExcludedFromStateUnempTax { get; set; } = 0;
        /// <summary>
        /// Two amount strings for the all and some choices of the enum above; this class does not
        /// clear the one that was not chosen.
        /// </summary>
        public string AllWagesExcludedFromStateUnempTax { get; set; }
        public string SomeWagesExcludedFromStateUnempTax { get; set; }
        // Hidden field on the form:
        public string TotalScheduleA { get; set; }
        // Line 10:
        public WorksheetModel Worksheet { get; set; }
        // Line 12:
        public string TotalTaxAfterAdjustments { get; set; }
        // Line 13:
        public string TaxDepositedForTheYear { get; set; }
        /// <summary>
        /// Line 14
        /// </summary>
        public string BalanceDue { get; set; }
        /// <summary>
        /// Line 15
        /// </summary>
        public string Overpayment { get; set; }
        /// <summary>
        /// Line 16
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ApplyToNextReturnOrReimburse ApplyToNextReturnOrReimburse { get; set; } = 0;
        /// <summary>
        /// Not a line in the form. This detail the tax liability.
        /// </summary>
        public FutaTaxLiabilityModel TaxLiability { get; set; }
        /// <summary>
        /// Only Worksheet and TaxLiability are created here; ScheduleA stays null until assigned,
        /// so code that reads it must check for null.
        /// </summary>
        public IRS940FormModel()
        {
            Worksheet = new WorksheetModel();
            TaxLiability = new FutaTaxLiabilityModel();
        }

        public bool IsLine12UnMatchLine17 { get; set; }
    }
}
