/*
 * Saga state holding a settable company identifier, e-file type and resubmit number, with no logic
 * of its own.
 */
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay21.Data.Enums;

namespace RalmeVia.Module.PRPay21.CQRS.Sagas.W2.CreateEfile
{
    public class W2CCreateIrsEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public W2EFileType EFileType { get; set; }

        public string ResubmitNumber { get; set; }
    }
}
