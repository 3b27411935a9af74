/*
 * Mutable data holder pairing an I480_6AB entity with payment context values; it has no logic, and
 * callers set and read its properties directly.
 */
using System;

using RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay16.Infrastructure.Calculations
{
    internal class PaymentI480_6ABModel
    {
        public DateTime PayDate { get; set; }
        
        public string BusinessUnit { get; set; }
        
        /// <summary>
        /// The property shares its type's name, so C# resolves I480_6AB by context.
        /// </summary>
        public I480_6AB I480_6AB { get; set; }
        
        public string ReferenceNo { get; set; }

        public string ContractorId { get; set; }

        public string CompanyId { get; set; }

        public bool IsLocked { get; set; }
    }
}
