/*
 * Holds one record's paid amounts and text totals, four flags, an optional client type and
 * contractor type, and the payee's identifying name fields, all in a serializable view model. The
 * constructor creates AmountPaid, and every string starts null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7FViewModel
    {
        public I480_7FViewModel()
        {
            AmountPaid = new I480_7FAmountPaidViewModel();
        }
        public I480_7FAmountPaidViewModel AmountPaid { get; set; }
        public string SubYTDPaidTotal { get; set; }
        public string YTDPaidTotal { get; set; }
        public bool Line1GroupPolicy { get; set; }
        public bool Line2GroupPolicy { get; set; }
        public bool FinancedPayment { get; set; }
        public bool Intermediary { get; set; }

        /// <summary>
        /// Newtonsoft writes this enum as its member name rather than its number and reads names
        /// back; a null value stays null.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TypeOfClient? TypeOfClient { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public ContractorType? ContractorTypeId { get; set; }

        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string CompanyName { get; set; }
    }
}
