/*
 * Request message for the 480.7E print, holding the company id and print options.
 */
using RalmeVia.Module.PRPay22.Models.I480;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf
{
    public class I480_7ECreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
    }
}
