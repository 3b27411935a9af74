/*
 * One payment line of an I480_7D record, holding the account number, the total received and its
 * interest part as strings.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7DPaymentReceivedViewModel
    {
        public string AccountNumber { get; set; }
        public string TotalPaymentReceived { get; set; }
        public string AmountConstituteInterest { get; set; }
    }
}
