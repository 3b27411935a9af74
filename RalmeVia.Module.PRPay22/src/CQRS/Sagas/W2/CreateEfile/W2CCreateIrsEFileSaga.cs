/*
 * Carries a company identifier, an e-file type and a resubmit number as plain settable saga state,
 * with no logic or validation of its own.
 */
using RalmeVia.Module.PRPay21.CQRS.General.W2.CreateEfile;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.General.W2.CreateEfile;
using RalmeVia.Module.PRPay22.CQRS.Scheduler.W2.ChangeStatus;
using RalmeVia.Utils.Exceptions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile
{
    public class W2CCreateIrsEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public W2EFileType EFileType { get; set; }

        public string ResubmitNumber { get; set; }
    }
}
