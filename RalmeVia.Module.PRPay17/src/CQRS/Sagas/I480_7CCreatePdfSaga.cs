/*
 * Carries the inputs for a 480.7C PDF run; HasAddressPage has an internal setter, so code outside
 * this assembly leaves it false.
 */
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class I480_7CCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Preview { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public bool HasAddressPage { get; internal set; }
    }
}
