/*
 * Saga state with three freely settable values: a company identifier, an e-file type and a
 * resubmit number.
 */
namespace RalmeVia.Module.PRPay23.CQRS.Sagas.W2.CreateEfile
{
    using Data.Enums;
    using simplyCQRS.Saga;

    public class W2CCreateIrsEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public W2EFileType EFileType { get; set; }

        public string ResubmitNumber { get; set; }
    }
}
