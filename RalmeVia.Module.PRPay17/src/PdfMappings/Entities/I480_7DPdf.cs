/*
 * Holds the values for an I480_7D PDF: watermark, amendment and deletion flags, a confirmation
 * number, payee and payer identity with addresses, control numbers, up to ten payment rows, a bank
 * account number and the payer's email. It has no logic of its own. Every value is assigned from
 * outside, and amounts are stored as strings, so any number formatting happens before they are
 * set.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class I480_7DPdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// Nullable, so a record with no amended date leaves it null rather than holding a default
        /// date.
        /// </summary>
        public DateTime? AmendedDate { get; set; }

        public class Detail
        {
            /// <summary>
            /// Nested row shape whose three amounts are strings, so they carry whatever text was
            /// assigned and are not added up here.
            /// </summary>
            public string AccountNumber { get; set; }
            public string TotalPayment { get; set; }
            public string InterestAmount { get; set; }
        }

        public string ConfirmationNumber { get; set; }

        public string PayeeEin { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }

        public string PayerEinOrSsn { get; set; }
        /// <summary>
        /// The payer kind is spread over one company flag and four type flags, and nothing in this
        /// class keeps them consistent or stops more than one from being true.
        /// </summary>
        public bool PayerIsCompany { get; set; }
        public string PayerName { get; set; }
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
        /// The payment rows are ten fixed properties rather than a list, so a form has at most ten
        /// rows, and a row left unset stays null.
        /// </summary>
        public I480_7DPaymentReceived Detail1 { get; set; }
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

        /// <summary>
        /// The empty constructor leaves strings, addresses and rows null, flags false and
        /// AmendedDate null until a caller fills them.
        /// </summary>
        public I480_7DPdf()
        {            
        }
    }
}
