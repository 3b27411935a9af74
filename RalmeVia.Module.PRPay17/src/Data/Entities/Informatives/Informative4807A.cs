/*
 * Attaches one I480_7A payload to the shared base fields; it stays null until assigned.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay17.Data.Entities.Informatives
{
    public class Informative4807A : InformativeReturnBase
    {
        public I480_7A Data { get; set; }
    }
}
