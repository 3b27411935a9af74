using System.Linq;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Transformers
{
    /// <summary>
    /// One row per contractor and pay date of the 480.6C reduce results: services rendered by independent contractors, total paid and total withheld.
    /// </summary>
    public class Payment_4806CYearSumationTransformer : AbstractTransformerCreationTask<Payment_4806CYearSumationReducer.Result>
    {
        public Payment_4806CYearSumationTransformer()
        {
            TransformResults = results =>
                from r in results
                group r by new { r.ContractorId, r.PayDate }
                into g
                select new PaymentYearSumation
                {
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Key.PayDate,
                    Services = g.Sum(x => x.AmountPaidServicesRenderedIndependentContractors),
                    Total = g.Sum(x => x.AmountPaidTotal),
                    Withheld = g.Sum(x => x.AmountWithheldTotal),
                };
        }
    }
}
