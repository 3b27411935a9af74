/*
 * Generic payment row tying a company and a contractor to one informative, whose payload is held
 * untyped.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class PaymentReportModel
    {
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string CompanyEIN { get; set; }
        public string ContractorId { get; set; }
        public string ContractorSSN { get; set; }
        public string AlternateId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        /// <summary>
        /// Non-nullable, so an unset PayDate reads as DateTime.MinValue, unlike the nullable
        /// PayDate of the per-form report models.
        /// </summary>
        public DateTime PayDate { get; set; }
        public string BusinessUnit { get; set; }
        public InformativeType InformativeTypeId { get; set; }
        /// <summary>
        /// Typed as object, so readers need a cast or type test before using its members.
        /// </summary>
        public object Informative { get; set; }
        public string ReferenceNo { get; set; }
        public bool IsLocked { get; set; }
    }
}
