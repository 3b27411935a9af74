/*
 * Saga message naming the company whose year-to-date totals are requested.
 */
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.Calculation
{
    public class I480_30CalculateTotalsToDateSaga : ISaga
    {
        public string CompanyId { get; set; }
    }
}
