/*
 * Defines a RavenDB map-reduce index over 4806SP informative returns. The map turns each return
 * with a SerialNumber above zero into one row of paid and withheld totals. The reduce collapses
 * rows that share a company, contractor and payment into the newest row, so its totals replace the
 * others rather than being summed.
 */
using System.Linq;
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;
using FieldStorage = Raven.Abstractions.Indexing.FieldStorage;

using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.CQRS.Queries;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
	// Reducer for returning summary information per informative return 4806SP,
	// grouped by CompanyId, ContractorId and PaymentId, taking the latest by CreatedOn. Only searches against Informative4806SP.
	public class Informative4805Summary4806SPReducer : AbstractIndexCreationTask<Informative4806SP, Informative4805For4806SummaryQueryResult>
	{
		public Informative4805Summary4806SPReducer()
		{
			// A return that has both an e-file confirmation number and an AmendedBy value
			// contributes zero to both totals. Otherwise the amounts are added; for example, paid
			// fields 100, 50, 0, 0, 25 and 0 give a TotalPaid of 175.
			Map = list =>
				from informative in list
				where informative.SerialNumber > 0
				select new {
					informative.CompanyId,
					informative.ContractorId,
					informative.PaymentId,
					informative.DocumentType,
					informative.CreatedOn,
					TotalPaid = (
						(!string.IsNullOrWhiteSpace(informative.EFileConfirmationNumber) && !string.IsNullOrWhiteSpace(informative.AmendedBy)) ? 0 : (
							informative.Data.AmountPaid.PaymentsServicesIndividualsNotWithholding +
							informative.Data.AmountPaid.PaymentsServicesCorporationsPartnerships +
							informative.Data.AmountPaid.PaymentsServicesIndividualsWithholding +
							informative.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding +
							informative.Data.AmountPaid.ReimbursedExpenses +
							informative.Data.AmountPaid.ResponsibilityPaymentHealthProviders
						)
					),
					TotalWithheld = (
						(!string.IsNullOrWhiteSpace(informative.EFileConfirmationNumber) && !string.IsNullOrWhiteSpace(informative.AmendedBy)) ? 0 : (
							informative.Data.AmountWithheld.PaymentsServicesIndividualsWithholding +
							informative.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding +
							informative.Data.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013
						)
					)
				};

			// RavenDB can feed reduce output back into reduce, so the selected shape must match
			// the map's fields exactly. When rows share the same CreatedOn, which one wins depends
			// on the order RavenDB supplies them in.
			Reduce = results => 
				from r in results
				orderby r.CreatedOn
				group r by new { r.CompanyId, r.ContractorId, r.PaymentId } into g
				let latest = g.OrderByDescending(x => x.CreatedOn).First()
				select new {
					CompanyId = g.Key.CompanyId,
					ContractorId = g.Key.ContractorId,
					PaymentId = g.Key.PaymentId,
					DocumentType = latest.DocumentType,
					CreatedOn = latest.CreatedOn,
					TotalWithheld = latest.TotalWithheld,
					TotalPaid = latest.TotalPaid
				};
		}
	}
}
