/*
 * Top-level view model for an I480_7B record that nests the amount, distribution and contributor
 * models. The constructor creates all three, so none of them starts null. Birthday is exposed as a
 * string but stored as a nullable DateTime, so any parseable input reads back in yyyy-MM-dd form.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7BViewModel
    {
        public I480_7BViewModel()
        {
            Amount = new I480_7BAmountViewModel();
            Distributions = new I480_7BDistributionsViewModel();
            ContributorInformation = new I480_7BContributorInformationViewModel();
        }

        private DateTime? _birthday;

        public I480_7BAmountViewModel Amount { get; set; }
        public I480_7BDistributionsViewModel Distributions { get; set; }

        public string Birthday
        {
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
                if (!string.IsNullOrEmpty(value))
                {
                    var tmp = Convert.ToDateTime(value);
                    // Text that cannot be parsed makes Convert.ToDateTime throw a FormatException.
                    // A parsed value equal to DateTime.MinValue is stored as null, so it reads
                    // back as null instead of as that minimum date.
                    _birthday = (tmp > DateTime.MinValue) ? tmp : (DateTime?) null;
                }
                else
                {
                    _birthday = null;
                }
            }
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public PreparedFor PreparedForId { get; set; }
        public I480_7BContributorInformationViewModel ContributorInformation { get; set; }
        public string BankAccountNo { get; set; }
    }
}
