/*
 * Carries the company id and print options for a W2 PDF request.
 */
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay15.Models;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class W2CreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public W2PrintModel PrintOptions { get; set; }
    }
}
