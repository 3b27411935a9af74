/*
 * Implements ISaga as a plain data holder for a company id, a W2 e-file type and a resubmit
 * number, all settable.
 */
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay26.Data.Enums;
namespace RalmeVia.Module.PRPay26.CQRS.Sagas.W2.CreateEfile
{
    public class W2CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public W2EFileType EFileType { get; set; }
        public string ResubmitNumber { get; set; }
    }
}
