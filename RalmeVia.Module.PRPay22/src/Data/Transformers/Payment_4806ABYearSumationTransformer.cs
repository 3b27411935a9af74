using System.Linq;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Transformers
{
    /// <summary>
    /// One row per contractor and pay date of the 480.6A/B reduce results: services paid to individuals and corporations, total paid and total withheld.
    /// </summary>
    public class Payment_4806ABYearSumationTransformer : AbstractTransformerCreationTask<Payment_4806ABYearSumationReducer.Result>
    {
        public Payment_4806ABYearSumationTransformer()
        {
            TransformResults = results =>
                from r in results
                group r by new { r.ContractorId, r.PayDate }
                into g
                select new PaymentYearSumation
                {
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Key.PayDate,
                    Services = g.Sum(x => x.PaidPaymentsIndividual + x.PaidPaymentsCorporation),
                    Total = g.Sum(x => x.PaidTotal),
                    Withheld = g.Sum(x => x.WithheldTotal),
                };
        }
    }
}
