/*
 * Mutable data holder that groups a pay date, identifiers and a lock flag with an I480_6AB entity;
 * it has no logic.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    internal class PaymentI480_6ABModel
    {
        public DateTime PayDate { get; set; }
        public string BusinessUnit {get; set; }
        /// <summary>
        /// The property and its type share one name; the type comes from the PaymentTypes entities
        /// namespace.
        /// </summary>
        public I480_6AB I480_6AB { get; set; }
        public string ReferenceNo { get; set; }
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool IsLocked { get; set; }
    }
}
