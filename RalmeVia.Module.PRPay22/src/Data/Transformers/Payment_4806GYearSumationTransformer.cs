using System.Linq;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Transformers
{
    /// <summary>
    /// One row per contractor and pay date of the 480.6G reduce results: card and other transactions together (the form withholds nothing).
    /// </summary>
    public class Payment_4806GYearSumationTransformer : AbstractTransformerCreationTask<Payment_4806GYearSumationReducer.Result>
    {
        public Payment_4806GYearSumationTransformer()
        {
            TransformResults = results =>
                from r in results
                group r by new { r.ContractorId, r.PayDate }
                into g
                select new PaymentYearSumation
                {
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Key.PayDate,
                    Total = g.Sum(x => x.CreditOrDebitCardsTotal + x.OtherTransactionsTotal),
                };
        }
    }
}
