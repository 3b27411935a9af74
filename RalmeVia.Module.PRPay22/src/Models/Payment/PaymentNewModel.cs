/*
 * Holds the data for a new payment. Unlike PaymentEditModel it has no Id, IsLocked or CreatedOn.
 * The date and enum handling are the same.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.Models.Payment
{
    public class PaymentNewModel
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
        public string BusinessUnit { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public InformativeType InformativeTypeId { get; set; }

        /// <summary>
        /// Left as an untyped object, so its shape depends on InformativeTypeId and whatever fills
        /// it.
        /// </summary>
        public object Informative { get; set; }

        public string ReferenceNo { get; set; }

        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
    }
}
