/*
 * Same reshaping as the 4807E transformer, applied to 4807F reducer results: rows sharing a
 * contractor and pay date are merged into one PaymentYearSumation total.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Transformers
{
    public class Payment_4807FYearSumationTransformer : AbstractTransformerCreationTask<Payment_4807FYearSumationReducer.Result>
    {
        public Payment_4807FYearSumationTransformer()
        {
            TransformResults = results => from r in results
                group r by new
                {
                    r.ContractorId,
                    r.PayDate
                }
                into g
                select new PaymentYearSumation
                {
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Select(pd => pd.PayDate).Last(),
                    Total = g.Sum(x => x.Line1 + x.Line2 + x.Line3 + x.Line4 + x.Line5 + x.Line6 + x.Line7)
                };
        }
    }
}
