/*
 * Request for one company's PDF: the company id, a preview flag and print options.
 */
using RalmeVia.Module.PRPay22.Models.W2;

using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreatePdf
{
    public class W2CCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }

        public bool Preview { get; set; }

        public W2PrintModel PrintOptions { get; set; }
    }
}
