/*
 * Holds summary result shapes for 480.5 informatives, with data only and no logic. The four
 * classes share company, contractor, document type, paid total, count and creation time, and
 * differ only in their extra fields.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using System;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Of the four shapes, only this one and Informative4805For4807SummaryQueryResult carry
    /// PenaltyWithheld, and this is the only one without PaymentId.
    /// </summary>
    public class Informative4805SummaryQueryResult
    {
        public string CompanyId { get; set; }

        public string ContractorId { get; set; }

        public DocumentType DocumentType { get; set; }

        public decimal TotalPaid { get; set; }

        public decimal TotalWithheld { get; set; }

        public decimal PenaltyWithheld { get; set; }

        public int TotalCount { get; set; }

        public DateTime CreatedOn { get; set; }
    }

    /// <summary>
    /// Adds PaymentId and TotalWithheld, but has no PenaltyWithheld.
    /// </summary>
    public class Informative4805For4806SummaryQueryResult
    {
        public string CompanyId { get; set; }

        public string ContractorId { get; set; }

        public string PaymentId { get; set; }

        public DocumentType DocumentType { get; set; }

        public decimal TotalPaid { get; set; }

        public decimal TotalWithheld { get; set; }

        public int TotalCount { get; set; }

        public DateTime CreatedOn { get; set; }
    }

    /// <summary>
    /// Has paid totals only, with no withheld or penalty fields.
    /// </summary>
    public class Informative4805For4806GSummaryQueryResult
    {
        public string CompanyId { get; set; }

        public string ContractorId { get; set; }

        public string PaymentId { get; set; }

        public DocumentType DocumentType { get; set; }

        public decimal TotalPaid { get; set; }
        public int TotalCount { get; set; }

        public DateTime CreatedOn { get; set; }
    }

    /// <summary>
    /// Has the same fields as Informative4805SummaryQueryResult plus PaymentId.
    /// </summary>
    public class Informative4805For4807SummaryQueryResult
    {
        public string CompanyId { get; set; }

        public string ContractorId { get; set; }

        public string PaymentId { get; set; }

        public DocumentType DocumentType { get; set; }

        public decimal TotalPaid { get; set; }

        public decimal TotalWithheld { get; set; }

        public decimal PenaltyWithheld { get; set; }

        public int TotalCount { get; set; }

        public DateTime CreatedOn { get; set; }
    }
}
