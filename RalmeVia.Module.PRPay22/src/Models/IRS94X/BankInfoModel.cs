/*
 * Carries bank, payment and third-party contact values as plain settable properties with no
 * validation; PaymentDate is held as a string, so its format is whatever the caller supplies.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.IRS94X
{
    public class BankInfoModel
    {

        public string AccountNumber { get; set; }
        public AccountType AccountType { get; set; }
        public decimal PaymentAmount { get; set; }
        public string PaymentDate { get; set; }
        public bool PermitThirdPartyDiscuss { get; set; }
        public string RoutingNumber { get; set; }
        public string TaxpayerDayTimePhone { get; set; }
        public string ThirdPartyName { get; set; }
        public string ThirdPartyPIN { get; set; }
        public string ThirdPartyPhone { get; set; }
    }
}
