/*
 * Inputs for a 480.7D PDF run: company id, preview flag, confirmation number and HasAddressPage,
 * which only this assembly can set.
 */
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class I480_7DCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Preview { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public bool HasAddressPage { get; internal set; }
    }
}
