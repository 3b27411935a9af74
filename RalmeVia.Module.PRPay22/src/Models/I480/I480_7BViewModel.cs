/*
 * Holds the 480.7B retirement-account return: balances, distributions, the birth date, purpose and
 * preparer enums, contributor details and a bank account. The constructor creates the three nested
 * objects, and the contributor's constructor creates its Address, so a new instance can be filled
 * in without null checks. The birth date is kept as a nullable DateTime but exposed as text,
 * normalized on read.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7BViewModel
    {
        public I480_7BViewModel()
        {
            Amount = new I480_7BAmountViewModel();
            Distributions = new I480_7BDistributionsViewModel();
            ContributorInformation = new I480_7BContributorInformationViewModel();
        }

        public I480_7BAmountViewModel Amount { get; set; }
        public I480_7BDistributionsViewModel Distributions { get; set; }

        /// <summary>
        /// Backing store for Birthday. A null value means no date.
        /// </summary>
        private DateTime? _birthday;
        public string Birthday
        {
            // Returns the date alone in "yyyy-MM-dd" form and drops any time. For example, a value
            // set as "1980-05-17 10:30" reads back as "1980-05-17".
            get
            {
                if (!_birthday.HasValue)
                {
                    return null;
                }
                return _birthday.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                // Null or empty clears the date. Any other text goes through Convert.ToDateTime,
                // which parses with the current culture and throws FormatException on text it
                // cannot read.
                if (!string.IsNullOrEmpty(value))
                {
                    var date = Convert.ToDateTime(value);
                    // A parsed value equal to DateTime.MinValue, such as "0001-01-01", is stored
                    // as null, so a placeholder minimum date reads back as null instead of
                    // "0001-01-01".
                    _birthday = (date > DateTime.MinValue) ? date : (DateTime?) null;
                }
                else
                {
                    _birthday = null;
                }
            }
        }

        /// <summary>
        /// Both enums are written and read as member names through StringEnumConverter.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public PreparedFor PreparedForId { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndicatePurpose IndicatePurpose { get; set; }
        public I480_7BContributorInformationViewModel ContributorInformation { get; set; }
        public string BankAccountNo { get; set; }
    }

    public class I480_7BAmountViewModel
    {
        public string TotalBalanceOfAccount { get; set; }
        public string ContributionsDuringTaxableYear { get; set; }
        public string RolloverContributions { get; set; }
        public string RolloverWithdrawals { get; set; }
        public string RefundExcessContributions { get; set; }
        public string TaxWithheldInterest { get; set; }
        public string TaxWithheldDistributions { get; set; }
    }

    public class I480_7BDistributionsViewModel
    {
        public string Contributions { get; set; }
        public string IncreaseTaxableInterest { get; set; }
        public string IncreaseExemptInterest { get; set; }
        public string IncreaseIncomeSourcesInPR { get; set; }
        public string IncreaseIncomeSourcesOutPR { get; set; }
        public string Prepaid { get; set; }
        public string Total { get; set; }
    }

    public class I480_7BContributorInformationViewModel
    {
        public I480_7BContributorInformationViewModel()
        {
            // Created here so that ContributorInformation.Address is usable right after
            // ContributorInformation is constructed.
            Address = new AddressModel();
        }
        public string SSN { get; set; }
        public string Relationship { get; set; }
        public string Name { get; set; }
        public AddressModel Address { get; set; }
    }
}
