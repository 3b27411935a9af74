/*
 * Groups an identification number, a postal Address entity and two nested total objects into one
 * view model. The constructor creates all three nested objects, so on a new instance only
 * IdentificationNo starts null.
 */
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6EViewModel
    {
        public I480_6EViewModel()
        {
            PostalAddress = new Address();
            TotalPurchases = new I480_6E_TotalPurchasesViewModel();
            TotalShippingFee = new I480_6E_TotalShippingFeeViewModel();
        }
        public string IdentificationNo { get; set; }
        public Address PostalAddress { get; set; }
        public I480_6E_TotalPurchasesViewModel TotalPurchases { get; set; }
        public I480_6E_TotalShippingFeeViewModel TotalShippingFee { get; set; }

    }
}
