/*
 * Adds an I480_6C payload and a monthly summary to the base fields; both start null.
 */
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Data.Entities.Informatives
{
    public class Informative4806C : InformativeReturnBase
    {
        public I480_6C Data { get; set; }
        public I48030MonthlySummary MonthlySummary { get; set; }
    }
}
