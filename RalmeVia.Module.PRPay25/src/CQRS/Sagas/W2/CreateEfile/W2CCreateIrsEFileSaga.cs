/*
 * Declares a saga implementing ISaga that carries a company id, a W2 e-file type and a resubmit
 * number, each publicly settable.
 */
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay25.Data.Enums;

namespace RalmeVia.Module.PRPay25.CQRS.Sagas.W2.CreateEfile
{
    /// <summary>
    /// Creates W2 IRS EFile
    /// </summary>
    public class W2CCreateIrsEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public W2EFileType EFileType { get; set; }

        public string ResubmitNumber { get; set; }
    }
}
