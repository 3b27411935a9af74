/*
 * Builds a company's month-by-month total of tax withheld on its Informative4807C forms. Handle
 * loads the company's stored reducer row, or a new Result if there is none. It then queries the
 * I4807CIndex for qualifying forms and fetches all of them in a single page through
 * InformativeUntrackedCollectionHelper. For each form it looks up a payment through Bus.Query and
 * adds SumWithheldLines to the field for that payment's pay month. The updated Result is returned.
 */
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.Reducers;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay26.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Query;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
    public class Informative4807C1SummaryQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class Informative4807C1SummaryQueryHandler : simplyCQRS.Query.QueryHandler<Informative4807C1SummaryQuery, Informative4807C1SummaryReducer.Result>
    {
        private readonly IDocumentSession _session;

        public Informative4807C1SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Removes the per-session request limit for this session.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4807C1SummaryReducer.Result Handle(Informative4807C1SummaryQuery query)
        {
            // Starts from the company's stored reducer row, or a zeroed Result when none matches;
            // the monthly sums below are added onto these values.
            var result = _session.Query<Informative4807C1SummaryReducer.Result, Informative4807C1SummaryReducer>()
                .Where(x => x.CompanyId == query.CompanyId)
                .FirstOrDefault() ?? new Informative4807C1SummaryReducer.Result();

            if (string.IsNullOrEmpty(query.CompanyId)) { throw new ArgumentNullException("CompanyId"); }
            RavenQueryStatistics totalRecordsStatistics;
            // Only forms with a serial number above zero are counted. Forms that are Deleted are
            // skipped, and so are forms with a non-empty AmendedBy value.
            IRavenQueryable<Informative4807C> informatives = _session.Query<Informative4807C, RalmeVia.Module.PRPay26.Data.Indexes.I4807CIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())                
                .Where(i480 => i480.CompanyId == query.CompanyId
                        && i480.SerialNumber > 0
                        && i480.DocumentType != DocumentType.Deleted
                        && (i480.AmendedBy == null || i480.AmendedBy == ""))
                .Statistics(out totalRecordsStatistics);
            // Page 1 with an int.MaxValue page size asks the helper for every matching form in one
            // page rather than a slice.
            var informativePaging = new InformativePagingModel()
            {
                currentPage = 1,
                status = "All",
                pageSize = int.MaxValue
            };
            var result2 = InformativeUntrackedCollectionHelper.GetCollection(_session, true, informativePaging, informatives, totalRecordsStatistics, new Informative4807C_SearchQueryResult()) as Informative4807C_SearchQueryResult;

            // With no matching forms this returns a fresh Result, not the reducer row loaded
            // above.
            if (result2.Total == 0)
            {
                return new Informative4807C1SummaryReducer.Result();
            }

            foreach (var informative in result2.Informative480)
            {
                // Only the first PaymentId decides the month. Its payment's PayDate.Month, 1 to
                // 12, picks the bucket: a pay date in March gives 3, and the form's withheld sum
                // goes to TaxWithheldMarch. Each form costs one Bus.Query call.
                int payrollMonth = Bus.Query<RalmeVia.Module.PRPay26.Data.Entities.Payment>(new  RalmeVia.Module.PRPay26.CQRS.Queries.PaymentQuery() { Id = informative.PaymentId.FirstOrDefault() }).PayDate.Month;

                switch (payrollMonth)
                {
                    case 1:
                        result.TaxWithheldJanuary += SumWithheldLines(informative);
                        break;
                    case 2:
                        result.TaxWithheldFebruary += SumWithheldLines(informative);
                        break;
                    case 3:
                        result.TaxWithheldMarch += SumWithheldLines(informative);
                        break;
                    case 4:
                        result.TaxWithheldApril += SumWithheldLines(informative);
                        break;
                    case 5:
                        result.TaxWithheldMay += SumWithheldLines(informative);
                        break;
                    case 6:
                        result.TaxWithheldJune += SumWithheldLines(informative);
                        break;
                    case 7:
                        result.TaxWithheldJuly += SumWithheldLines(informative);
                        break;
                    case 8:
                        result.TaxWithheldAugust += SumWithheldLines(informative);
                        break;
                    case 9:
                        result.TaxWithheldSeptember += SumWithheldLines(informative);
                        break;
                    case 10:
                        result.TaxWithheldOctober += SumWithheldLines(informative);
                        break;
                    case 11:
                        result.TaxWithheldNovember += SumWithheldLines(informative);
                        break;
                    case 12:
                        result.TaxWithheldDecember += SumWithheldLines(informative);
                        break;
                }        
            }
            
            // The result holds the stored reducer values plus the withholding added per month.
            return result;

        }

        /// <summary>
        /// Adds twelve withholding amounts into one decimal: eleven from Data.Amount and one from
        /// Data.Distributions. The leading plus is unary and changes nothing. With 100.00 annuity
        /// tax, 25.50 nonresident tax and all others zero, the result is 125.50.
        /// </summary>
        public decimal SumWithheldLines(RalmeVia.Module.PRPay26.Data.Entities.Informatives.Informative4807C informative)
        {
            return
                + informative.Data.Amount.TaxWithheldAnnuityOrPeriodicPayments
                + informative.Data.Amount.TaxWithheldLumpSumDistributions20Pct
                + informative.Data.Amount.TaxWithheldLumpSumDistributions10Pct
                + informative.Data.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans
                + informative.Data.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct
                + informative.Data.Amount.TaxWithheldAnnuities
                + informative.Data.Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA
                + informative.Data.Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct
                + informative.Data.Amount.TaxWithheldRolloverRetirementSavingsAccountProgram
                + informative.Data.Amount.TaxWithheldNonresidentDistributions
                + informative.Data.Amount.TaxWithheldOtherDistributions
                + informative.Data.Distributions.TaxWithheldEconomicEmergency;

        }
    }
}
