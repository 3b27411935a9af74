/*
 * Holds the company ID, W2 e-file type and resubmit number as settable state of an ISaga.
 */
using RalmeVia.Module.PRPay18.Data.Enums;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    public class W2CCreateIrsEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public W2EFileType EFileType { get; set; }

        public string ResubmitNumber { get; set; }
    }
}
