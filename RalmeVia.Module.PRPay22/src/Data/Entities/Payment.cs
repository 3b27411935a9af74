/*
 * Defines a stored payment record that refers to a contractor and a company by string ids.
 * Informative is typed as object, so any value can be stored there, and StringEnumConverter writes
 * InformativeTypeId as its enum member name.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    [System.Serializable]
    public class Payment : RavenEntity
    {
        public DateTime PayDate { get; set; }
        public string TuChequeraTransactionId { get; set; }
        public string BusinessUnit { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public InformativeType InformativeTypeId { get; set; }
        public object Informative { get; set; }
        public string ReferenceNo { get; set; }
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool IsLocked { get; set; }
    }
}
