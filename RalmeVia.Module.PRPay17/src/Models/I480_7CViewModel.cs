/*
 * Top-level I480_7C view model. Unlike the I480_7B model it has no constructor, so Amount and
 * Distributions stay null until they are set. DatePensionStarted stores a nullable DateTime and
 * reads it back as yyyy-MM-dd.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7CViewModel
    {
        private DateTime? _datePensionStarted;

        public I480_7CAmountViewModel Amount { get; set; }
        public I480_7CDistributionsViewModel Distributions { get; set; }
        public string AccountNumber { get; set; }

        public string DatePensionStarted
        {
            get
            {
                if (!_datePensionStarted.HasValue)
                {
                    return null;
                }
                    
                return _datePensionStarted.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                // Null or empty text clears the date. Any other text goes through
                // Convert.ToDateTime using the current culture and throws FormatException if it
                // cannot be parsed. DateTime.MinValue is kept as a real date here, not turned into
                // null.
                _datePensionStarted = string.IsNullOrEmpty(value) ? (DateTime?) null : Convert.ToDateTime(value);
            }
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public FormOfDistribution FormOfDistributionId { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public PlanOrAnnuityType PlanOrAnnuityTypeId { get; set; }
        public string PlanEid { get; set; }
        public string PlanName { get; set; }
        public string PlanSponsorName { get; set; }
    }
}
