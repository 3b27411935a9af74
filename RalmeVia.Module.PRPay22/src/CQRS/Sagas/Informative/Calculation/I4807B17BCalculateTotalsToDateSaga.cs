/*
 * Saga message naming the company whose year-to-date totals are requested for this form.
 */
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.Calculation
{
    public class I4807B17BCalculateTotalsToDateSaga : ISaga
    {
        public string CompanyId { get; set; }
    }
}
