/*
 * Request for a 480.6C PDF batch. It carries the company, the preview flag, the e-file
 * confirmation number and whether to add address pages.
 */
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class I480_6CCreatePdfSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Preview { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public bool HasAddressPage { get; set; }
    }
}
