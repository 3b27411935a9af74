/*
 * Top-level I480_7D view model. It holds an entity type written by name in JSON, a customer number
 * and ten fixed payment lines. The lines are separate properties instead of a collection, so an
 * eleventh line would need a new property. None of the lines is created here, so unused lines stay
 * null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7DViewModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public EntityType TypeId { get; set; }
        public string CustomerNumber { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine1 { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine2 { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine3 { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine4 { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine5 { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine6 { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine7 { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine8 { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine9 { get; set; }
        public I480_7DPaymentReceivedViewModel PaymentReceivedLine10 { get; set; }
    }
}
