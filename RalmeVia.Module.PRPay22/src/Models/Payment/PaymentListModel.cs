/*
 * Holds one payment row for lists: id, business unit, informative type by enum name and a pay date
 * read back as yyyy-MM-dd.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.Models.Payment
{
    public class PaymentListModel
    {
        private DateTime? _payDate;

        public string PayDate
        {
            get
            {
                return this._payDate.HasValue ? this._payDate.Value.ToString("yyyy-MM-dd") : null;
            }
            set
            {
                // Only null clears; empty or unparseable text makes Convert.ToDateTime throw
                // FormatException.
                this._payDate = value == null ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }
       
        public string Id { get; set; }
        public string BusinessUnit { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public InformativeType InformativeTypeId { get; set; }
    }
}
