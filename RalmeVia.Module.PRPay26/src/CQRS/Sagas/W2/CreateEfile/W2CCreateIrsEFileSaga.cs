/*
 * Saga state with a company id, an e-file type and a resubmit number, each read and written
 * through a public property.
 */
#region

using RalmeVia.Module.PRPay26.Data.Enums;
using simplyCQRS.Saga;

#endregion

namespace RalmeVia.Module.PRPay26.CQRS.Sagas.W2.CreateEfile
{
    public class W2CCreateIrsEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public W2EFileType EFileType { get; set; }

        public string ResubmitNumber { get; set; }
    }
}
