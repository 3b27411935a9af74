/*
 * Holds one payment's data in settable properties, pairing an I480_6AB value with its pay date,
 * business unit, identifiers and lock flag, without logic.
 */
using RalmeVia.Module.PRPay15.Data.Entities.PaymentTypes;
using System;


namespace RalmeVia.Module.PRPay15.Infrastructure.Calculations
{
    /// <summary>
    /// With no access modifier, this class is internal and visible only inside its own assembly.
    /// </summary>
    class PaymentI480_6ABModel
    {
        public DateTime PayDate { get; set; }
        public string BusinessUnit { get; set; }
        public I480_6AB I480_6AB { get; set; }
        public string ReferenceNo { get; set; }
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool IsLocked { get; set; }
    }
}
