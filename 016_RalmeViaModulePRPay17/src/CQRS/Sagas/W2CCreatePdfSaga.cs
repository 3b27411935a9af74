using RalmeVia.Module.PRPay17.Models;

using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Request message for rendering W-2C forms as PDF, optionally as a preview.
    /// </summary>
    public class W2CCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }

        public bool Preview { get; set; }

        public W2PrintModel PrintOptions { get; set; }
    }
}
