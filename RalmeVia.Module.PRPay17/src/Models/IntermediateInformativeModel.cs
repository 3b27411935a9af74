/*
 * Wraps one contractor's informative record with company and contractor details, pay date and
 * business unit, and carries the form data itself in an untyped Informative property tagged by
 * InformativeTypeId.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IntermediateInformativeModel
    {
        /// <summary>
        /// Starts with a bare object and InformativeType.None so neither is null; code reading
        /// Informative checks the type id and casts.
        /// </summary>
        public IntermediateInformativeModel()
        {
            Informative = new object();
            InformativeTypeId = InformativeType.None;
        }
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorId { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }

        public string AlternateId { get; set; }
        public DateTime PayDate { get; set; }
        public string BusinessUnit { get; set; }
        public InformativeType InformativeTypeId { get; set; }
        public object Informative { get; set; }
        public string ReferenceNo { get; set; }
        public bool IsLocked { get; set; }
    }
}
