/*
 * Holds an editable payment record. PayDate is a string over a nullable DateTime and is read back
 * as yyyy-MM-dd. InformativeTypeId is serialized by enum name, and Informative is an untyped
 * object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.Models.Payment
{
    public class PaymentEditModel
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
                // Only null clears the date; any other text, including an empty string, goes to
                // Convert.ToDateTime, which throws FormatException if it cannot parse it.
                this._payDate = value == null ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }
       

        public string Id { get; set; }
        public string BusinessUnit { get; set; }

        /// <summary>
        /// StringEnumConverter writes this enum as its name in JSON and reads names back.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public InformativeType InformativeTypeId { get; set; }
        
        public object Informative { get; set; }
        public string ReferenceNo { get; set; }

        public string ContractorId { get; set; }
        public string CompanyId { get; set; }

        public bool IsLocked { get; set; }
        public DateTime CreatedOn { get; set; }

    }
}
