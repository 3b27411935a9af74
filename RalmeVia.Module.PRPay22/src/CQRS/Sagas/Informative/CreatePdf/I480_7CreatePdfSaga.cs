/*
 * Request message holding a company id and print options, with the same shape as the 480.7A, 7B
 * and 7C print requests.
 */
using RalmeVia.Module.PRPay22.Models.I480;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreatePdf
{
    public class I480_7CreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativesPrintModel PrintOptions { get; set; }
    }
}
