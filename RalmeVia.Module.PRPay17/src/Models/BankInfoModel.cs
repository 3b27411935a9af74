/*
 * Carries bank account and payment details together with a third party's name, PIN and phone.
 * Every value is a plain settable property, and PaymentDate is kept as a string rather than a
 * DateTime.
 */
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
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
