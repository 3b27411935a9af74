/*
 * Saga message naming the company whose year-to-date payment totals are requested.
 */
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.Calculation
{
    public class I4806B1CalculateTotalsToDateSaga : ISaga
    {
        public string CompanyId { get;  set; }
    }
}
