using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// I480_7D class.
    /// </summary>
    public class I480_7D
    {
        /// <summary>
        /// Creates a new instance of I480_7D class.
        /// </summary>
        public I480_7D()
        {
            // This stores only the first character of the enum name for Individual. If that enum
            // member is renamed, the stored code changes with it.
            TypeId = EntityType.Individual.ToString()[0].ToString();
        }

        /// <summary>
        /// Get/Set Entity Type Id.
        /// </summary>
        public string TypeId { get; set; }

        /// <summary>
        /// Get/Set Customer Number.
        /// </summary>
        public string CustomerNumber { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine1 { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine2 { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine3 { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine4 { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine5 { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine6 { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine7 { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine8 { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine9 { get; set; }

        /// <summary>
        /// Get/Set Payment Received
        /// </summary>
        public I480_7DPaymentReceived PaymentReceivedLine10 { get; set; }


    }

    /// <summary>
    /// I480_7D class helper.
    /// </summary>
    public class I480_7DPaymentReceived
    {
        /// <summary>
        /// Get/Set Account Number.
        /// </summary>
        public string AccountNumber { get; set; }
        /// <summary>
        /// Get/Set Total Payment Received.
        /// </summary>
        public decimal? TotalPaymentReceived { get; set; }
        /// <summary>
        /// Get/Set Amount Constitute Interest.
        /// </summary>
        public decimal? AmountConstituteInterest { get; set; }
    }
}
