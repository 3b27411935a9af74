/*
 * Holds the text and flags for one I480_7D PDF: the payee, the payer, and up to ten
 * payment-received rows. The rows are ten fixed properties rather than a list, so a caller with
 * more than ten payments has nowhere to put the rest, and unused slots may stay null. All amounts
 * and identifiers are strings and nothing here validates them.
 */
#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class I480_7DPdf
    {
        /// <summary>
        /// Nested type with string fields for the account, total payment and interest; the Detail1
        /// to Detail10 slots below use I480_7DPaymentReceived instead of this type.
        /// </summary>
        public class Detail
        {
            public string AccountNumber { get; set; }
            public string TotalPayment { get; set; }
            public string InterestAmount { get; set; }
        }

        /// <summary>
        ///     Indicates if the watermark should be printed in the final pdf
        /// </summary>
        public bool PrintWatermark { get; set; }

        /// <summary>
        ///     Whether the amended section should show
        /// </summary>
        public bool Amended { get; set; }

        /// <summary>
        ///     Whether the deleted section should show (for deleting forms)
        /// </summary>
        public bool Deleted { get; set; }

        public DateTime? AmendedDate { get; set; }

        /// <summary>
        ///     Payee
        /// </summary>
        public string ConfirmationNumber { get; set; }

        public string PayeeEin { get; set; }
        public string PayeeName { get; set; }
        public string PayeePhone { get; set; }
        public string PayeeEmail { get; set; }
        public Address PayeeAddress { get; set; }

        /// <summary>
        ///     Payer (Make Payments To)
        /// </summary>
        public string PayerEinOrSsn { get; set; }

        /// <summary>
        /// A flag separate from the four payer-type flags below; nothing here keeps it consistent
        /// with them.
        /// </summary>
        public bool PayerIsCompany { get; set; }
        public string PayerName { get; set; }
        /// <summary>
        /// Four independent booleans; the class does not force exactly one of them to be true.
        /// </summary>
        public bool PayerTypeIndividual { get; set; }
        public bool PayerTypeCorporation { get; set; }
        public bool PayerTypePartnership { get; set; }
        public bool PayerTypeOther { get; set; }
        public Address PayerAddress { get; set; }
        public string CustomerNumber { get; set; }
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        /// <summary>
        ///     Payment Received
        /// </summary>
        public I480_7DPaymentReceived Detail1 { get; set; }

        /// <summary>
        /// Slots are filled by the caller in order; the class does not compact gaps, so Detail3 can
        /// be set while Detail2 is null.
        /// </summary>
        public I480_7DPaymentReceived Detail2 { get; set; }
        public I480_7DPaymentReceived Detail3 { get; set; }
        public I480_7DPaymentReceived Detail4 { get; set; }
        public I480_7DPaymentReceived Detail5 { get; set; }
        public I480_7DPaymentReceived Detail6 { get; set; }
        public I480_7DPaymentReceived Detail7 { get; set; }
        public I480_7DPaymentReceived Detail8 { get; set; }
        public I480_7DPaymentReceived Detail9 { get; set; }
        public I480_7DPaymentReceived Detail10 { get; set; }

        public string BankAccountNo { get; set; }
        public string PayerEmail { get; set; }
    }
}
