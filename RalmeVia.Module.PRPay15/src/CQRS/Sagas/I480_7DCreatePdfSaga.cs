/*
 * Input for the 480.7D PDF batch: company id, preview flag and e-file confirmation number.
 */
using System;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class I480_7DCreatePdfSaga : ISaga
    {
        public String CompanyId { get; set; }
        public Boolean Preview { get; set; }
        public string EFileConfirmationNumber { get; set; }
    }
}
