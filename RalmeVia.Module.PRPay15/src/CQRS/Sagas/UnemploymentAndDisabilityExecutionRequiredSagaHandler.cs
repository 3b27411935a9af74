/*
 * Decides whether the unemployment and disability report for one company quarter must be
 * regenerated. It answers yes when the stored report is incomplete, when either timestamp is
 * missing, or when payroll changed after the report did.
 */
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Indexes;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class UnemploymentAndDisabilityExecutionRequiredSaga : ISaga
    {
        public string CompanyId { get; set; }
        public int Quarter { get; set; }
    }

    public class UnemploymentAndDisabilityExecutionRequiredSagaHandler : SagaHandler<UnemploymentAndDisabilityExecutionRequiredSaga, bool>
    {
        public override bool Handle(UnemploymentAndDisabilityExecutionRequiredSaga saga)
        {
            var uad = Bus.Query<Data.Entities.UnemploymentAndDisability>(new UnemploymentAndDisabilityQuery {CompanyId = saga.CompanyId, Quarter = saga.Quarter});
            if (uad != null)
            {
                // Reported wages with fewer than two detail rows mark the stored report as
                // incomplete.
                if (uad.TotalWagesPaidUnemployment > 0.0M && uad.Details.Count < 2)
                    return true;
            }

            var lastModifiedPayrollQuery = new PayrollLastModifiedQuery {CompanyId = saga.CompanyId};
            var lastModifiedUadQuery = new UnemploymentAndDisabilityLastModifiedQuery {CompanyId = saga.CompanyId, Quarter = saga.Quarter};

            var lastModifiedPayroll = Bus.Query<Payroll_Search.Result>(lastModifiedPayrollQuery);
            var lastModifiedUad = Bus.Query<UnemploymentAndDisabilityIndex.Result>(lastModifiedUadQuery);

            // Example: payroll last modified at 10:05 and report at 10:00 gives true; if either
            // query returns null, the answer is also true.
            return lastModifiedPayroll == null || lastModifiedUad == null || lastModifiedPayroll.LastModified > lastModifiedUad.LastModified;
        }
    }
}
