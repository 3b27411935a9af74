/*
 * Government pensioner part of the I480_7 distributions, held as strings, with a Subtotal that
 * nothing here computes.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7GovernmentPensionersViewModel
    {
        public string Contributions { get; set; }
        public string ElegibleInterest { get; set; }
        public string OtherIncome { get; set; }
        public string Subtotal { get; set; }
    }
}
