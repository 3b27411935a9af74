/*
 * Top-level I480_7 view model that joins the IRA number with its amount and distribution models.
 * Neither model is created here.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7ViewModel
    {
        public string IRANumber { get; set; }
        public I480_7AmountViewModel Amount { get; set; }
        public I480_7DistributionsViewModel Distributions { get; set; }
    }
}
