
/*
 * Holds an identification number, a postal address and totals for purchases and shipping fees for
 * I480_6E. The constructor creates the three nested objects, so only IdentificationNo starts null.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_6E
    {
        public I480_6E()
        {
            PostalAddress = new Address();
            TotalPurchases = new I480_6E_TotalPurchases();
            TotalShippingFee = new I480_6E_TotalShippingFee();
        }

        public string IdentificationNo { get; set; }
        public Address PostalAddress { get; set; }
        public I480_6E_TotalPurchases TotalPurchases { get; set; }
        public I480_6E_TotalShippingFee TotalShippingFee { get; set; }
    }
}
