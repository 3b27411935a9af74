/*
 * Carries one electronic withdrawal paying a return's balance; null strings are left out, while
 * the amount, date and account type are always written.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// An electronic funds withdrawal paying the balance due of a return.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class IRSPaymentType
    {
        public string RoutingTransitNum { get; set; }
        public string BankAccountNum { get; set; }
        /// <summary>
        /// If never set, it stays Item1 and is written as 1.
        /// </summary>
        public BankAccountType BankAccountTypeCd { get; set; }
        public decimal PaymentAmt { get; set; }
        /// <summary>
        /// Only the date is written, without a time.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime RequestedPaymentDt { get; set; }
        public string TaxpayerDaytimePhoneNum { get; set; }
    }
}
