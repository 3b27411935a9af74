/*
 * Inputs for a 480.7 PDF run; HasAddressPage has an internal setter, so outside this assembly it
 * stays at its default of false.
 */
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class I480_7CreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Preview { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public bool HasAddressPage { get; internal set; }
    }
}
