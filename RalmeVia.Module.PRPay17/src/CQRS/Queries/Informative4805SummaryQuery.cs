/*
 * Defines a query message that names a company and an InformativeType, and three flat result
 * shapes for per-contractor totals. Each result carries company and contractor ids, a
 * DocumentType, paid and withheld totals, a count and a CreatedOn timestamp. The 4806 shape adds a
 * PaymentId plus individual and corporation expense totals. The 4807 shape adds only the
 * PaymentId. Every member is a plain settable property with no logic, so any grouping or summing
 * happens wherever these are filled in.
 */
using RalmeVia.Module.PRPay17.Data.Enums;
using Raven.Abstractions.Data;
using Raven.Client;

using simplyCQRS.Query;
using System;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    /// <summary>
    /// Input for the 4805 summary: the company whose records are summarised and which informative
    /// type to select.
    /// </summary>
    public class Informative4805SummaryQuery : IQuery
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
    }

    public class Informative4805SummaryQueryResult
    {
        public string CompanyId { get; set; }
        public string ContractorId { get; set; }
        public RalmeVia.Module.PRPay17.Data.Entities.Informatives.DocumentType DocumentType { get; set; }
        public decimal TotalPaid { get; set; }
        public decimal TotalWithheld { get; set; }
        public int TotalCount { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    /// <summary>
    /// Same as the 4805 result, plus PaymentId and the two expense totals, so rows can be told
    /// apart per payment.
    /// </summary>
    public class Informative4805For4806SummaryQueryResult
    {
        public string CompanyId { get; set; }
        public string ContractorId { get; set; }
        public string PaymentId { get; set; }
        public RalmeVia.Module.PRPay17.Data.Entities.Informatives.DocumentType DocumentType { get; set; }
        public decimal TotalPaid { get; set; }
        public decimal TotalWithheld { get; set; }
        public decimal TotalIndividualExpenses { get; set; }
        public decimal TotalCorporationExpenses { get; set; }
        public int TotalCount { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    /// <summary>
    /// Same as the 4805 result, with PaymentId added but no expense totals.
    /// </summary>
    public class Informative4805For4807SummaryQueryResult
    {
        public string CompanyId { get; set; }
        public string ContractorId { get; set; }
        public string PaymentId { get; set; }
        public RalmeVia.Module.PRPay17.Data.Entities.Informatives.DocumentType DocumentType { get; set; }
        public decimal TotalPaid { get; set; }
        public decimal TotalWithheld { get; set; }
        public int TotalCount { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
