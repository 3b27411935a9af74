/*
 * Builds a RavenDB map/reduce index that keeps, for each company and contractor pair, the amounts
 * of the most recently created Informative4806SP document. The map turns each document with a
 * positive SerialNumber into a flat row of paid and withheld amounts, zeroing them when the
 * document is marked Deleted. The reduce groups rows by company and contractor and copies the row
 * with the newest CreatedOn. Because RavenDB may feed reduce outputs back into reduce, the map and
 * reduce rows must keep the same field names and shape.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
	/// <summary>
	/// Registering this index creation task lets RavenDB maintain the summary as documents change,
	/// and queries read rows shaped as Result.
	/// </summary>
	public class Informative4806SP2SummaryReducer : AbstractIndexCreationTask<Informative4806SP, Informative4806SP2SummaryReducer.Result>
	{
		/// <summary>
		/// Query result row; each row stands for one company and contractor pair after reduction.
		/// </summary>
		public class Result
		{
			public string CompanyId { get; set; }
			public string ContractorId { get; set; }
			/// <summary>
			/// Comes from the newest document in the group, so a pair whose latest document is
			/// Deleted reports Deleted here.
			/// </summary>
			public DocumentType DocumentType { get; set; }
			/// <summary>
			/// The reduce step compares this value to choose which row survives, and it is carried
			/// forward so a later re-reduce can compare again.
			/// </summary>
			public DateTime CreatedOn { get; set; }
			public decimal PaymentsServicesIndividualsNotWithholding { get; set; }
			public decimal PaymentsServicesCorporationsPartnerships { get; set; }
			public decimal PaymentsServicesIndividualsWithholding { get; set; }
			public decimal PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
			public decimal ReimbursedExpenses { get; set; }
			public decimal ResponsibilityPaymentHealthProviders { get; set; }
			public decimal PaymentsServicesIndividualsWithholdingWithheld { get; set; }
			public decimal PaymentsServicesCorporationsPartnershipsWithholdingWithheld { get; set; }
			public decimal SpecialContributionProfessionalAdvisoryAct482013Withheld { get; set; }
			public decimal TotalPaid { get; set; }
			public decimal TotalWithheld { get; set; }
			public int TotalCount { get; set; }
		}

        public Informative4806SP2SummaryReducer()
        {
            // Documents with SerialNumber zero or below are left out entirely, so they never
            // become the latest row for their pair.
            Map = list => from inf in list
                          where inf.SerialNumber > 0
                          select new
                          {
                              // Every amount below is forced to 0 for Deleted documents, so a
                              // Deleted entry still exists as a row and can win the
                              // latest-by-CreatedOn choice. For example, an earlier entry with
                              // TotalPaid 500 followed by a later Deleted entry reduces to
                              // TotalPaid 0.
                              CompanyId = inf.CompanyId,
                              ContractorId = inf.ContractorId,
                              DocumentType = inf.DocumentType,
                              CreatedOn = inf.CreatedOn,
                              PaymentsServicesIndividualsNotWithholding = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountPaid.PaymentsServicesIndividualsNotWithholding,
                              PaymentsServicesCorporationsPartnerships = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountPaid.PaymentsServicesCorporationsPartnerships,
                              PaymentsServicesIndividualsWithholding = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountPaid.PaymentsServicesIndividualsWithholding,
                              PaymentsServicesCorporationsPartnershipsWithholding = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding,
                              ReimbursedExpenses = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountPaid.ReimbursedExpenses,
                              ResponsibilityPaymentHealthProviders = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountPaid.ResponsibilityPaymentHealthProviders,
                              TotalPaid = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountPaid.Total,
                              PaymentsServicesIndividualsWithholdingWithheld = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountWithheld.PaymentsServicesIndividualsWithholding,
                              PaymentsServicesCorporationsPartnershipsWithholdingWithheld = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding,
                              SpecialContributionProfessionalAdvisoryAct482013Withheld = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013,
                              TotalWithheld = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.AmountWithheld.Total
                          };

            // Amounts are not summed: each group is sorted by CreatedOn descending and only its
            // first row is kept. Applying this again to already reduced rows gives the same
            // result, which is what lets RavenDB re-reduce safely.
            Reduce = results => from r in results
                                orderby r.CreatedOn
                                group r by new { r.CompanyId, r.ContractorId } into g
                                let latest = (from x in g orderby x.CreatedOn descending select x).First()
                                select new
                                {
                                    // The group key supplies the identity fields, and all other
                                    // fields are copied unchanged from the chosen latest row so
                                    // the output matches the map's row shape.
                                    g.Key.CompanyId,
                                    g.Key.ContractorId,
                                    latest.DocumentType,
                                    latest.CreatedOn,
                                    latest.PaymentsServicesIndividualsNotWithholding,
                                    latest.PaymentsServicesCorporationsPartnerships,
                                    latest.PaymentsServicesIndividualsWithholding,
                                    latest.PaymentsServicesCorporationsPartnershipsWithholding,
                                    latest.ReimbursedExpenses,
                                    latest.ResponsibilityPaymentHealthProviders,
                                    latest.PaymentsServicesIndividualsWithholdingWithheld,
                                    latest.PaymentsServicesCorporationsPartnershipsWithholdingWithheld,
                                    latest.SpecialContributionProfessionalAdvisoryAct482013Withheld,
                                    latest.TotalPaid,
                                    latest.TotalWithheld
                                };
        }
	}
}
