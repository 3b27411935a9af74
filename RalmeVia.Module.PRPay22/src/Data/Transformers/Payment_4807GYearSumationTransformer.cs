/*
 * Defines a RavenDB transformer over the 4807G yearly reduce results that regroups them by
 * contractor and pay date and projects each group into a PaymentYearSumation carrying the summed
 * total.
 */
using RalmeVia.Module.PRPay22.Data.Reducers;
using Raven.Client.Indexes;
using System.Linq;
using System.Linq.Expressions;
using RalmeVia.Module.PRPay22.Models.Payment;
using RalmeVia.Module.PRPay22.Data;

namespace RalmeVia.Module.PRPay22.Data.Transformers
{
    public class Payment_4807GYearSumationTransformer : AbstractTransformerCreationTask<Payment_4807GYearSumationReducer.Result>
    {
        public Payment_4807GYearSumationTransformer()
        {
            TransformResults = results =>
                from r in results
                group r by new { ContractorId = r.ContractorId, PayDate = r.PayDate }
                into g
                select new PaymentYearSumation
                {
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Select(pd => pd.PayDate).Last(),
                    Total = g.Sum(x => x.Line4 + x.Line5 + x.Line6)
                };
        }
    }
}
