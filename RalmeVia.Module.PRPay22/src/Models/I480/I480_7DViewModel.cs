/*
 * Holds the 480.7D return: a type, a customer number and ten fixed payment-received lines, each
 * with an account, a total paid and the part that is interest. The lines are separate properties
 * rather than a list, so the count stays at ten. None is created by default, and each is null
 * until assigned.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_7DViewModel
    {
        public string TypeId { get; set; }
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

    public class I480_7DPaymentReceivedViewModel
    {
        public string AccountNumber { get; set; }
        /// <summary>
        /// Nothing here checks that the interest amount is within the total received; both are free
        /// text.
        /// </summary>
        public string TotalPaymentReceived { get; set; }
        public string AmountConstituteInterest { get; set; }
    }
}
