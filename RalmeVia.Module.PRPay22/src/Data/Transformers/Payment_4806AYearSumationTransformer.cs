using System.Linq;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Transformers
{
    /// <summary>
    /// One row per contractor and pay date of the 480.6A reduce results, with the amount paid; the YTD saga sums the rows of the year.
    /// </summary>
    public class Payment_4806AYearSumationTransformer : AbstractTransformerCreationTask<Payment_4806AYearSumationReducer.Result>
    {
        public Payment_4806AYearSumationTransformer()
        {
            TransformResults = results =>
                from r in results
                group r by new { r.ContractorId, r.PayDate }
                into g
                select new PaymentYearSumation
                {
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Key.PayDate,
                    Total = g.Sum(x => x.Total),
                };
        }
    }
}
