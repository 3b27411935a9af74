/*
 * Holds a record with an entity type, a customer number and ten separate payment line slots, each
 * with an account number and two optional amounts.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_7D
    {
        public I480_7D()
        {
            // Defaults to Individual. The ten PaymentReceivedLine properties are not created, so
            // they start null.
            TypeId = EntityType.Individual;
        }

        public EntityType TypeId { get; set; }
        public string CustomerNumber { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine1 { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine2 { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine3 { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine4 { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine5 { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine6 { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine7 { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine8 { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine9 { get; set; }
        public I480_7DPaymentReceived PaymentReceivedLine10 { get; set; }
    }

    public class I480_7DPaymentReceived
    {
        public string AccountNumber { get; set; }
        /// <summary>
        /// Nullable, so an unset amount stays null, which is distinct from an explicit zero.
        /// </summary>
        public decimal? TotalPaymentReceived { get; set; }
        public decimal? AmountConstituteInterest { get; set; }
    }
}
