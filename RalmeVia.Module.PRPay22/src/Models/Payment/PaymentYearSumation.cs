/*
 * Per-contractor totals for a pay date: services, withheld and total amounts as decimals, none
 * computed here.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Payment
{
    public class PaymentYearSumation
    {
        public string ContractorId { get; set; }
        public DateTime PayDate { get; set; }
        public decimal Services { get; set; }
        public decimal Withheld { get; set; }
        public decimal Total { get; set; }
    }
}
