/*
 * Holds the amounts of an I480_7A record as strings, together with two LoanPaidDirectlyByBorrower
 * values that Json.NET writes and reads by enum member name instead of by number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7AAmountViewModel
    {
        public string InterestPaidByBorrower { get; set; }
        public string RefundInterest { get; set; }
        public string PropertyTaxes { get; set; }
        public string PrincipalBalance { get; set; }
        public string LoanOriginationFeesPaid { get; set; }

        /// <summary>
        /// This enum and the fee amount above it describe the same fee, and the discount fee pair
        /// below follows the same pattern.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public LoanPaidDirectlyByBorrower LoanOriginationFeesPaidOrFinanced { get; set; }
        public string LoanDiscountFeesPaid { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public LoanPaidDirectlyByBorrower LoanDiscountFeesPaidOrFinanced { get; set; }
    }
}
