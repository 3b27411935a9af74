/*
 * List row for a payment. It holds an id, a business unit, an informative type written by name in
 * JSON, and a pay date stored as a nullable DateTime and returned as yyyy-MM-dd.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class PaymentListModel
    {
        private DateTime? _payDate;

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
                // Only null clears the date. An empty string reaches Convert.ToDateTime and throws
                // FormatException, whereas the I480_7B and I480_7C date setters treat empty text
                // as null.
                _payDate = value == null
                    ? (DateTime?) null
                    : Convert.ToDateTime(value);
            }
        }

        public string Id { get; set; }
        public string BusinessUnit { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public InformativeType InformativeTypeId { get; set; }
    }
}
