/*
 * Adds up a company's 4806 SP2 informative amounts into a single summary. The handler streams
 * every reducer result row for the company, sums nine amount fields across all rows, and counts
 * only rows whose document type is not Deleted. It then derives TotalPaid from the six payment
 * fields and TotalWithheld from the three withheld fields. Informative4806B1SummaryQuery holds
 * only a company id.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Reducers;
using Raven.Abstractions.Data;
using Raven.Abstractions.Extensions;
using Raven.Client;
using simplyCQRS.Query;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806SP2SummaryQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class Informative4806B1SummaryQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class Informative4806SP2SummaryQueryHandler : QueryHandler<Informative4806SP2SummaryQuery, Informative4806SP2SummaryReducer.Result>
    {
        private readonly IDocumentSession _session;

        public Informative4806SP2SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Informative4806SP2SummaryReducer.Result Handle(Informative4806SP2SummaryQuery query)
        {
            Informative4806SP2SummaryReducer.Result result = new Informative4806SP2SummaryReducer.Result();

            // Streaming reads every matching row without a page-size cap. The using block disposes
            // the enumerator even if summing throws. The company id is compared exactly as the
            // caller passed it.
            using (var streamResultRes = _session.Advanced.Stream(_session.Query<Informative4806SP2SummaryReducer.Result, Informative4806SP2SummaryReducer>().Where(x => x.CompanyId == query.CompanyId)))
            {
                while (streamResultRes.MoveNext())
                {
                    result.PaymentsServicesIndividualsNotWithholding += streamResultRes.Current.Document.PaymentsServicesIndividualsNotWithholding;
                    result.PaymentsServicesCorporationsPartnerships += streamResultRes.Current.Document.PaymentsServicesCorporationsPartnerships;
                    result.PaymentsServicesIndividualsWithholding += streamResultRes.Current.Document.PaymentsServicesIndividualsWithholding;
                    result.PaymentsServicesCorporationsPartnershipsWithholding += streamResultRes.Current.Document.PaymentsServicesCorporationsPartnershipsWithholding;
                    result.ReimbursedExpenses += streamResultRes.Current.Document.ReimbursedExpenses;
                    result.ResponsibilityPaymentHealthProviders += streamResultRes.Current.Document.ResponsibilityPaymentHealthProviders;
                    result.PaymentsServicesIndividualsWithholdingWithheld += streamResultRes.Current.Document.PaymentsServicesIndividualsWithholdingWithheld;
                    result.PaymentsServicesCorporationsPartnershipsWithholdingWithheld += streamResultRes.Current.Document.PaymentsServicesCorporationsPartnershipsWithholdingWithheld;
                    result.SpecialContributionProfessionalAdvisoryAct482013Withheld += streamResultRes.Current.Document.SpecialContributionProfessionalAdvisoryAct482013Withheld;

                    // Deleted rows still add their amounts to the sums but are left out of
                    // TotalCount. For example, three rows with one Deleted give TotalCount 2.
                    if (streamResultRes.Current.Document.DocumentType != DocumentType.Deleted)
                        result.TotalCount += 1;
                }
            }

            // The six payment fields are added onto the starting value of the new Result. For
            // example, 100 for individuals not withholding, 50 for corporations, and zeros
            // elsewhere give TotalPaid 150.
            result.TotalPaid += result.PaymentsServicesIndividualsNotWithholding
                        + result.PaymentsServicesCorporationsPartnerships
                        + result.PaymentsServicesIndividualsWithholding
                        + result.PaymentsServicesCorporationsPartnershipsWithholding
                        + result.ReimbursedExpenses
                        + result.ResponsibilityPaymentHealthProviders;

            // Only the three withheld amounts make up TotalWithheld. They are kept apart from the
            // payment amounts summed into TotalPaid.
            result.TotalWithheld += result.PaymentsServicesIndividualsWithholdingWithheld
                        + result.PaymentsServicesCorporationsPartnershipsWithholdingWithheld
                        + result.SpecialContributionProfessionalAdvisoryAct482013Withheld;

            return result;
        }
    }
}
