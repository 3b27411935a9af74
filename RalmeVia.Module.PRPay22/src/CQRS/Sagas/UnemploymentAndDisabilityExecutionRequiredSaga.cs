/*
 * Message naming a company and quarter, with no behavior of its own.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    using simplyCQRS;
    using simplyCQRS.Saga;

    public class UnemploymentAndDisabilityExecutionRequiredSaga : ISaga
    {
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
    }
}
