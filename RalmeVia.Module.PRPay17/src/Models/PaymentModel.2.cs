/*
 * Carries payment data for creating and editing, plus a paging request. Each payment model stores
 * its pay date as a nullable DateTime behind a yyyy-MM-dd string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class PaymentNewModel
    {
        private DateTime? _payDate;

        public string PayDate 
        {
            get
            {
                if (_payDate == null) return null;

                return this._payDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                // Only null clears the date. Any other string, including an empty one, goes to
                // Convert.ToDateTime, which parses with the current culture and throws when it
                // cannot.
                this._payDate = value == null ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }
        public string BusinessUnit { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public InformativeType InformativeTypeId { get; set; }
        /// <summary>
        /// Typed dynamic, so member access on it is resolved only at run time and its shape is not
        /// fixed by this model.
        /// </summary>
        public dynamic Informative { get; set; }
        public string ReferenceNo { get; set; }
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
    }

    public class PaymentEditModel
    {
        private DateTime? _payDate;
        
        public string PayDate
        {
            get
            {
                if (_payDate == null) return null;

                return this._payDate.Value.ToString("yyyy-MM-dd");
            }
            set
            {
                // Same null-only rule as PaymentNewModel.PayDate.
                this._payDate = value == null ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }
        public string Id { get; set; }
        public string BusinessUnit { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public InformativeType InformativeTypeId { get; set; }
        public dynamic Informative { get; set; }
        public string ReferenceNo { get; set; }
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool IsLocked { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    /// <summary>
    /// The lowercase property names serialize as written, so the keys match them exactly, for
    /// example currentPage and pageSize.
    /// </summary>
    public class PagingModel {
        private string _query;
        public int status { get; set; }
        public int currentPage { get; set; }
        public int pageSize { get; set; }
        public string query { get; set; }
        public string orderBy { get; set; }
        public bool desc { get; set; }
        public bool includeInactives { get; set; }
    }
}
