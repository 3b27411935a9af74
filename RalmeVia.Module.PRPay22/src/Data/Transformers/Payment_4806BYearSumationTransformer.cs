/*
 * Reshapes the Payment_4806BYearSumationReducer results returned from a RavenDB query into
 * PaymentYearSumation objects, one for each distinct pair of contractor and pay date. Each object
 * carries two sums over its group's rows: the nine withheld amounts added together, and the nine
 * paid amounts added together.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Transformers {
    /// <summary>
    /// Transformer for the Payment_4806BYearSumation results
    /// </summary>
    public class Payment_4806BYearSumationTransformer : AbstractTransformerCreationTask<Payment_4806BYearSumationReducer.Result> {

        /// <summary>
        /// Initializes a new instance of the <see cref="Payment_4806BYearSumationTransformer"/> class.
        /// </summary>
        public Payment_4806BYearSumationTransformer() {
            // PayDate is part of the grouping key, so every row in a group has the same date, and
            // taking the last one yields that date.
            TransformResults = results =>
                from r in results
                group r by new { r.ContractorId, r.PayDate }
                into g
                select new PaymentYearSumation {
                    // The categories within each row are added first, and then the rows are
                    // summed; two rows withholding 10 and 5 in total give Withheld 15.
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Select(pd => pd.PayDate).Last(),
                    Withheld = g.Sum(x => x.WithheldPaymentsJudicial +
                        x.WithheldDividendsSubjectPreferentialRateSpecialAct +
                        x.WithheldDividendsWithhold15 +
                        x.WithheldDividendsIndustrial +
                        x.WithheldInterestSection04 +
                        x.WithheldInterestSection05B +
                        x.WithheldCompensationPaidSport +
                        x.WithheldDividendsAct142017 +
                        x.WithheldOtherPayments),
                    Total = g.Sum(x => x.PaidPaymentsJudicial +
                        x.PaidDividendsSubjectPreferentialRateSpecialAct +
                        x.PaidDividendsWithhold15 +
                        x.PaidDividendsIndustrial +
                        x.PaidInterestSection04 +
                        x.PaidInterestSection05B +
                        x.PaidCompensationPaidSport +
                        x.PaidDividendsAct142017 +
                        x.PaidOtherPayments)
                };
        }
    }
}
