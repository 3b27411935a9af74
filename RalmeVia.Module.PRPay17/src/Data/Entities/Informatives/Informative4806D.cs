/*
 * Adds one I480_6D payload to the shared base fields; it starts null.
 */
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay17.Data.Entities.Informatives
{
    public class Informative4806D : InformativeReturnBase
    {
        public I480_6D Data { get; set; }
    }
}
