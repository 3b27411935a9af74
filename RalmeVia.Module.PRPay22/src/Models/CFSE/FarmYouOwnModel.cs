/*
 * One owned-farm entry: location, acreage, cultivated acres, kind, amount and payroll paid, all as
 * text.
 */
namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class FarmYouOwnModel
    {
        public string Location { get; set; }
        public string Acreage { get; set; }
        public string AcresCult { get; set; }
        public string Kind { get; set; }
        public string Amount { get; set; }
        public string PayrollPaid { get; set; }
    }
}
