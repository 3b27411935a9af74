/*
 * Regroups reduced payment results by contractor and pay date and projects each group into a
 * PaymentYearSumation that holds summed service, withheld and total amounts, applied by RavenDB to
 * query results.
 */
using System.Linq;
using System.Linq.Expressions;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.Payment;

namespace RalmeVia.Module.PRPay22.Data.Transformers
{
    public class Payment_4806SPYearSumationTransformer : AbstractTransformerCreationTask<Payment_4806SPYearSumationReducer.Result>
    {
        public Payment_4806SPYearSumationTransformer()
        {
            // Because PayDate is part of the grouping key, the Last() below returns that same key
            // date; for example, two results for one contractor and date with services of 100 and
            // 50 become one row with Services 150.
            TransformResults = results => 
                from r in results
                group r by new { r.ContractorId, r.PayDate } into g
                select new PaymentYearSumation 
                {
                    // Total adds reimbursed expenses and health-provider payments to the four
                    // service amounts but leaves withheld amounts out, while Withheld also counts
                    // the special contribution.
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Select(pd => pd.PayDate).Last(),
                    Services = g.Sum(x => x.PaymentsServicesIndividualsNotWithholding + x.PaymentsServicesCorporationsPartnerships + x.PaymentsServicesIndividualsWithholding + x.PaymentsServicesCorporationsPartnershipsWithholding),
                    Withheld = g.Sum(x => x.WithheldPaymentsServicesIndividualsWithholding + x.WithheldPaymentsServicesCorporationsPartnershipsWithholding + x.WithheldSpecialContributionProfessionalAdvisoryAct482013),
                    Total = g.Sum(x => x.PaymentsServicesIndividualsNotWithholding + x.PaymentsServicesCorporationsPartnerships + x.PaymentsServicesIndividualsWithholding + x.PaymentsServicesCorporationsPartnershipsWithholding 
                        + x.ReimbursedExpenses + x.ResponsibilityPaymentHealthProviders)
                };
        }
    }
}
