/*
 * Request carrying the company id and print options for a 480.6B PDF run.
 */
using RalmeVia.Module.PRPay22.Models.I480;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf
{
    public class I480_6BCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
    }
}
