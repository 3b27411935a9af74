/*
 * Records a payment to a contractor as a RavenEntity, tied to company and contractor ids, with a
 * pay date, a lock flag and a form-specific informative payload.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    using System;
    using Logic.ErrorResolvers;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class Payment : RavenEntity
    {
        public DateTime PayDate { get; set; }
        public string TuChequeraTransactionId { get; set; }
        public string BusinessUnit { get; set; }
        /// <summary>
        /// StringEnumConverter makes the JSON carry the enum's name rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public InformativeType InformativeTypeId { get; set; }
        /// <summary>
        /// Typed dynamic, so an object of any shape can be stored here.
        /// </summary>
        public dynamic Informative { get; set; }
        public string ReferenceNo { get; set; }
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool IsLocked { get; set; }
    }
}
