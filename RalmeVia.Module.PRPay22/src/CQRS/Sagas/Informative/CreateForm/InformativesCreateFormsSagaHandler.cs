/*
 * Generates informative return forms of one requested type for a company's contractors for the
 * application's current year, and writes them with a RavenDB bulk insert. Handle checks that the
 * company has contractors, waits for indexes, sends a delete for that form type, then pages
 * through the PaymentsByContractorReducer index and passes each contractor's payments to a builder
 * for the type. Some builders sum all of a contractor's payments into one form, others make one
 * form per payment. Each builder first clears stale AmendedBy links through RemoveAmendedBy, then
 * stores a new form only when the index holds no matching form. The shared session answers every
 * lookup, while new forms go only through the bulk insert that Handle opens and disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Utils.Extensions;
using Raven.Abstractions.Data;
using Raven.Abstractions.Linq;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;
using ILogger = RalmeVia.Logging.ILogger;
using Logger = NLog.Logger;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateForm
{
    /// <summary>
    /// Saga handler whose single entry point is Handle; every other method is a helper called from
    /// its contractor loop, writing through the BulkInsertOperation that Handle owns.
    /// </summary>
    public class InformativesCreateFormsSagaHandler : SagaHandler<InformativesCreateFormsSaga>
    {
        /// <summary>
        /// Used for every query and load, and for reaching the document store that the bulk insert,
        /// index waits and AmendedBy patches rely on.
        /// </summary>
        private readonly IDocumentSession _session;
        /// <summary>
        /// Receives the fixed progress milestones and the loop percentages, all tagged with
        /// HubType.InformativesReturns.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Separate NLog logger named Server, used here only for the missing-contractor warning.
        /// </summary>
        private readonly Logger _nlog = LogManager.GetLogger("Server");

        public InformativesCreateFormsSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            // Lifts the session's request cap: the handler issues one or more queries per
            // contractor, and often per payment, so a large company would otherwise run past the
            // client's per-session request limit and fail partway through.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
            _logger = logger;
        }

        /// <summary>
        /// Runs the full sequence: validation, index wait, deletion, paged generation, final index
        /// wait. It logs 1, 5, 10, the loop percentages, 99 and 100 in that order. An exception
        /// from any step propagates out of Handle with no cleanup here.
        /// </summary>
        public override void Handle(InformativesCreateFormsSaga saga)
        {
            var company = Bus.Query<Company>(new CompanyQuery()
            {
                CompanyId = saga.CompanyId
            });
            
            // The application's Year filters the reducer query below, so only payments for that
            // year produce forms.
            var app = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

            _logger.Info("1", HubType.InformativesReturns);

            // Checked before any delete is sent, so a company with no contractors fails here and
            // keeps its existing forms.
            if (_session.Query<Contractor>().Count(x => x.CompanyId == company.Id) == 0)
            {
                throw new Exception("UI_W2_Main_NoContractorsError");
            }

            // Waits for indexes so that the delete and the reducer queries that follow work
            // against up-to-date data.
            Bus.Execute(new WaitForNonStaleIndexesSaga()
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            _logger.Info("5", HubType.InformativesReturns);

            // Existing forms of the requested type are removed before generation; any form the
            // helpers still find afterwards blocks a new one for the same contractor or payment.
            Bus.Send(new InformativeDeleteFormsByTypeCommand()
            {
                CompanyId = company.Id,
                InformativeType = saga.InformativeType
            });

            _logger.Info("10", HubType.InformativesReturns);

            RavenQueryStatistics stats;
            List<PaymentsByContractorReducer.Result> results;

            // Page size of the reducer query; a page shorter than this ends the loop.
            const int ITEMS_PER_PAGE = 1024;

            var i = 0;
            // Running total of results RavenDB reports as skipped, added to the Skip offset so
            // later pages stay aligned. Example: if page 0 reports 3 skipped, page 1 starts at 1 *
            // 1024 + 3 = 1027.
            var skippedResults = 0;
            var progress = 0;
            var page = 0;

            // One bulk insert spans every page and is disposed at the end of the using block,
            // before the final index wait.
            using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
            {

                do
                {
                    // WaitForNonStaleResultsAsOfNow makes each page wait for the index to catch
                    // up. Include brings each result's contractor document into the session with
                    // the page, so the Load calls below can be answered from the session instead
                    // of costing one request each.
                    results = _session.Query<PaymentsByContractorReducer.Result, PaymentsByContractorReducer>().Customize(x => 
                        {
                            x.WaitForNonStaleResultsAsOfNow();
                        })
                        .Where(x => x.CompanyId == company.Id 
                            && x.InformativeType == saga.InformativeType
                            && x.Year == app.Year)
                        .Include<PaymentsByContractorReducer.Result, Contractor>(x => x.ContractorId)
                        .Statistics(out stats)
                        .Skip((page) * ITEMS_PER_PAGE + skippedResults)
                        .Take(ITEMS_PER_PAGE).ToList();

                    // i restarts at 1 on every page and rises only for contractors that reach the
                    // switch, so results dropped by the checks below don't advance progress.
                    i = 1;
                   
                    foreach (var result in results)
                    {
                        // Results with no ContractorId, with no payments, or whose contractor
                        // can't be loaded are skipped without touching progress.
                        if (result.ContractorId != null)
                        {
                            // Materialised once so the same list can be counted and handed to the
                            // builder.
                            var payments = result.Payments.ToList();
                            if (payments.Count == 0)
                            {
                                continue;
                            }

                            Contractor contractor;

                            // The contractor is first loaded untyped. When it comes back as a
                            // dynamic JSON object, it is converted to Contractor and given the
                            // result's ContractorId as its Id.
                            var dyn = _session.Load<object>(result.ContractorId) as IDynamicJsonObject;
                            
                            if (dyn == null)
                            {
                                // Typed load used when the untyped load didn't yield a dynamic
                                // object; a null result here means the contractor is skipped
                                // below.
                                contractor = _session.Load<Contractor>(result.ContractorId);
                            }
                            else
                            {
                                contractor = dyn.Inner.CastTo<Contractor>();
                                contractor.Id = result.ContractorId;
                            }

                            if (contractor == null)
                            {
                                _nlog.Warn(string.Format("Attempting to create an informative for a non-existing contractor: {0}. Skipping.", result.ContractorId));
                                continue;
                            }

                            // Dispatches on the requested type. 6A, 6B, 6C, 6SP, 7E, 7F and 7G sum
                            // all of the contractor's payments into one form; 6D, 6G, 7, 7A, 7B,
                            // 7C and 7D make one form per payment. Any other value makes no form
                            // but still counts toward progress.
                            switch (saga.InformativeType)
                            {
                                case InformativeType.I480_6A:
                                    Process4806APayments(payments, contractor, company.Id, bulkInsert);
                                    break;
                                case InformativeType.I480_6B:
                                    Process4806BPayments(payments, contractor, company.Id, bulkInsert);
                                    break;
                                case InformativeType.I480_6C:
                                    Process4806CPayments(payments, contractor, company.Id, bulkInsert);
                                    break;
                                case InformativeType.I480_6D:
                                    // The generic per-payment path gets the typed index query to
                                    // search and a monthly summary calculator. Only 7B and 7C pass
                                    // a calculator; null means MonthlySummary is left as mapped.
                                    MakeInformativeForEachPayment(payments, _session.Query<Informative4806D, I4806DIndex>(), saga.InformativeType, null, company.Id, contractor, bulkInsert);
                                    break;
                                case InformativeType.I480_6G:
                                    MakeInformativeForEachPayment(payments, _session.Query<Informative4806G, I4806GIndex>(), saga.InformativeType, null, company.Id, contractor, bulkInsert);
                                    break;
                                case InformativeType.I480_6SP:
                                    // Only 6SP takes the saga's option for totals of 500 or less.
                                    Process4806spPayments(payments, contractor, company.Id, bulkInsert, saga.CreateI480SPLessThan500);
                                    break;
                                case InformativeType.I480_7:
                                    Process4807MakeInformativeForEachPayment(payments, company.Id, contractor, bulkInsert);
                                    break;
                                case InformativeType.I480_7A:
                                    MakeInformativeForEachPayment(payments, _session.Query<Informative4807A, I4807AIndex>(), saga.InformativeType, null, company.Id, contractor, bulkInsert);
                                    break;
                                case InformativeType.I480_7B:
                                    MakeInformativeForEachPayment(payments, _session.Query<Informative4807B, I4807BIndex>(), saga.InformativeType, new CalculatePayment7BSummary(), company.Id, contractor, bulkInsert);
                                    break;
                                case InformativeType.I480_7C:
                                    MakeInformativeForEachPayment(payments, _session.Query<Informative4807C, I4807CIndex>(), saga.InformativeType, new CalculatePayment7CSummary(), company.Id, contractor, bulkInsert);
                                    break;
                                case InformativeType.I480_7D:
                                    MakeInformativeForEachPayment(payments, _session.Query<Informative4807D, I4807DIndex>(), saga.InformativeType, null, company.Id, contractor, bulkInsert);
                                    break;
                                case InformativeType.I480_7E:
                                    Process4807EPayments(payments, contractor, company.Id, bulkInsert);
                                    break;
                                case InformativeType.I480_7F:
                                    Process4807FPayments(payments, contractor, company.Id, bulkInsert);
                                    break;
                                case InformativeType.I480_7G:
                                    Process4807GPayments(payments, contractor, company.Id, bulkInsert);
                                    break;
                            }                           

                            // Counted only after a contractor reached the switch, whether or not a
                            // form was actually stored.
                            i++;

                            // Example: on page 1 with i = 2 and 3000 total results, (1 * 1024 + 2)
                            // / 3000 * 100 = 34.2, logged as 34.
                            progress = CalculateProgress(i, page, ITEMS_PER_PAGE, stats.TotalResults);

                            // Only values from 20 to 98 are reported from the loop, keeping them
                            // between the fixed milestones 10 and 99 that Handle logs.
                            if (progress >= 20 && progress < 99)
                            {                                
                                _logger.Info(progress.ToString(), HubType.InformativesReturns);
                            }
                        }
                    }

                    // The loop continues while a page comes back full, so a total that is an exact
                    // multiple of 1024 costs one extra, empty query.
                    page++;
                    // stats belongs to the query just run, so this page's skipped count is added
                    // before the next offset is computed.
                    skippedResults += stats.SkippedResults;
                }
                while (results.Count == ITEMS_PER_PAGE);
            }

            _logger.Info("99", HubType.InformativesReturns);

            // Waits again after the bulk insert is disposed, so the new forms are indexed before
            // 100 is reported.
            Bus.Execute(new WaitForNonStaleIndexesSaga()
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            _logger.Info("100", HubType.InformativesReturns);
        }

        /// <summary>
        /// Converts a position in the paged results into a whole percentage: results on earlier
        /// pages plus the iteration within this page, divided by the total, truncated toward zero
        /// and capped at 100. Called only after a page has returned at least one result.
        /// </summary>
        private int CalculateProgress(int iteration, int currentPage, int elementsPerPage, int total)
        {            
            var progress = (double)(currentPage * elementsPerPage + iteration) / total * 100;
            return progress > 100
                ? 100
                : (int)progress;
        }

        /// <summary>
        /// Makes one form per payment for the per-payment types. For each payment it maps a fresh
        /// form of type T holding only that payment's Id, and sets MonthlySummary through
        /// reflection when a calculator is given and T has that property. It stores the form only
        /// when no form for the company already lists that payment Id. query serves both the
        /// AmendedBy cleanup and the existence check.
        /// </summary>
        private void MakeInformativeForEachPayment<T>(
            List<Payment> payments, IRavenQueryable<T> query, InformativeType informativeType,
            IMonthlySummary monthlySummary, string companyId, Contractor contractor, BulkInsertOperation bulkInsert)
            where T : InformativeReturnBase
        {
            RemoveAmendedBy(query, companyId);

            foreach (var payment in payments)
            {
                // Lookup is by payment, not contractor; only whether a match exists is used, and
                // the CreatedOn ordering just picks which one.
                var informativeInDb =
                    query.Where(x => x.PaymentId.Contains(payment.Id) && x.CompanyId == companyId)
                    .OrderByDescending(x => x.CreatedOn)
                    .FirstOrDefault();

                // The form is built before the existence result is applied, so it is simply
                // dropped when a match was found.
                var informative = (T)PaymentToInformativeMapper.Map(informativeType, payment, contractor);              
                informative.PaymentId = new List<string>() {payment.Id};

                // Reflection lets one method serve form types with and without a MonthlySummary
                // property; the summary is computed from a list holding this single payment.
                if (monthlySummary != null && informative.GetType().GetProperty("MonthlySummary") != null)
                {
                    var prop = informative.GetType().GetProperty("MonthlySummary");
                    var summary = monthlySummary.GetMonthlySummary(new List<Payment> { payment });

                    if (prop != null)
                    {
                        prop.SetValue(informative, summary, null);
                    }
                }

                if (informativeInDb == null)
                {
                    bulkInsert.Store(informative);
                }
            }
        }

        /// <summary>
        /// Decides whether a 6SP form may be stored: always when the option is on, otherwise only
        /// when the total is strictly above 500. Example: with the option off, 500.00 gives false
        /// and 500.01 gives true.
        /// </summary>
        private bool AllowLessThan500(bool createI480SPLessThan500, decimal total)
        {
            return createI480SPLessThan500
                ? true
                : total > 500;
        }

        /// <summary>
        /// Builds one 6SP form from the sum of a contractor's payments and records both
        /// 500-threshold flags on it. It stores the form only if no 6SP form exists for this
        /// contractor and company and the 500 rule passes.
        /// </summary>
        private void Process4806spPayments(List<Payment> payments, Contractor contractor, string companyId, BulkInsertOperation bulkInsert, bool createI480SPLessThan500)
        {
            RemoveAmendedBy(_session.Query<Informative4806SP, I4806SPIndex>(), companyId);

            var sum = CalculatePayment6SPSummary.Sum(payments, companyId, contractor.Id);
            
            // The mapper receives the summed totals rather than the raw payments; a null result
            // ends the method with nothing stored.
            var informative = (Informative4806SP)PaymentToInformativeMapper.Map(InformativeType.I480_6SP, sum, contractor);
            if (informative == null)
            {
                return;
            }
            
            // The summed form records the Id of every payment it covers.
            informative.PaymentId = new List<string>();
            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            // Existence is keyed on contractor and company, so this method adds at most one 6SP
            // form per call.
            Informative4806SP informativeInDb =
                _session.Query<Informative4806SP, I4806SPIndex>()
                .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                .OrderByDescending(x => x.CreatedOn).FirstOrDefault();

            informative.CreatedWithAllowLessThan500Option = createI480SPLessThan500;
            
            // True when either payee category was paid over 500 with nothing withheld. Example:
            // individuals paid 800 with 0 withheld gives true, even if the corporations and
            // partnerships amounts are 0.
            informative.CreatedWithAllowMoreThan500Option =
                    (
                        informative.Data.AmountPaid.PaymentsServicesIndividualsWithholding > 500 
                        && informative.Data.AmountWithheld.PaymentsServicesIndividualsWithholding <= 0
                    )
                    || 
                    (
                        informative.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding > 500
                        && informative.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding <= 0
                    );


            // Both conditions must hold: no existing form, and either the option is set or the
            // total amount paid exceeds 500.
            if (informativeInDb == null && AllowLessThan500(createI480SPLessThan500, informative.Data.AmountPaid.Total))
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Builds one 6A form from a contractor's summed payments, lists all their Ids, and stores
        /// it only when no 6A form exists for this contractor and company; a null mapping stores
        /// nothing.
        /// </summary>
        private void Process4806APayments(List<Payment> payments, Contractor contractor,
            string companyId, BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4806A, I4806AIndex>(), companyId);

            var sum = CalculatePayment6ASummary.Sum(payments, companyId, contractor.Id);
            
            var informative = (Informative4806A)PaymentToInformativeMapper.Map(InformativeType.I480_6A, sum, contractor);
            if (informative == null)
            {
                return;
            }
            
            informative.PaymentId = new List<string>();
            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            Informative4806A informativeInDb =
                _session.Query<Informative4806A, I4806AIndex>()
                .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                .OrderByDescending(x => x.CreatedOn).FirstOrDefault();

            if (informativeInDb == null)
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Same summed-form steps as 6A, plus a monthly summary and per-month line totals built
        /// from the raw payments. The form-level percentage and capital asset values are copied
        /// into the months.
        /// </summary>
        private void Process4806BPayments(List<Payment> payments, Contractor contractor, 
            string companyId, BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4806B, I4806BIndex>(), companyId);

            var sum = CalculatePayment6BSummary.Sum(payments, companyId, contractor.Id);
            
            var informative = (Informative4806B)PaymentToInformativeMapper.Map(InformativeType.I480_6B, sum, contractor);
            if (informative == null)
            {
                return;
            }
            
            informative.PaymentId = new List<string>();
            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }
            
            // Both monthly structures are computed from the unsummed payment list, not from sum.
            informative.MonthlySummary = CalculatePayment6BSummary.GetMonthlySummary(payments);
            informative.InformativeLinesTotalByMonth = CalculatePayment6BSummary.InformativeLinesTotalByMonth(payments, companyId, contractor);

            // DividendsPercent comes from the summed form and is copied into all twelve months.
            informative.InformativeLinesTotalByMonth.January.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.February.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.March.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.April.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.May.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.June.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.July.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.August.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.September.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.October.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.November.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.December.Data.DividendsPercent = informative.Data.DividendsPercent;

            // CapitalAsset is copied into February through December; January keeps whatever
            // InformativeLinesTotalByMonth put there.
            informative.InformativeLinesTotalByMonth.February.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.March.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.April.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.May.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.June.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.July.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.August.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.September.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.October.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.November.Data.CapitalAsset = informative.Data.CapitalAsset;
            informative.InformativeLinesTotalByMonth.December.Data.CapitalAsset = informative.Data.CapitalAsset;
            
            // Stored only when the index holds no 6B form for this contractor and company.
            Informative4806B informativeInDb =
                _session.Query<Informative4806B, I4806BIndex>()
                .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                .OrderByDescending(x => x.CreatedOn).FirstOrDefault();

            if (informativeInDb == null)
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Same steps as the 6B builder but with the 6C calculators. It copies DividendsPercent
        /// into all twelve months and RoyaltiesPercent into February through December.
        /// </summary>
        private void Process4806CPayments(List<Payment> payments, Contractor contractor, 
            string companyId, BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4806C, I4806CIndex>(), companyId);

            var sum = CalculatePayment6CSummary.Sum(payments, companyId, contractor.Id);
            
            var informative = (Informative4806C)PaymentToInformativeMapper.Map(InformativeType.I480_6C, sum, contractor);
            if (informative == null)
            {
                return;
            }
            
            informative.PaymentId = new List<string>();
            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }
            
            informative.MonthlySummary = CalculatePayment6CSummary.GetMonthlySummary(payments);
            informative.InformativeLinesTotalByMonth = CalculatePayment6CSummary.InformativeLinesTotalByMonth(payments, companyId, contractor);
            
            informative.InformativeLinesTotalByMonth.January.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.February.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.March.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.April.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.May.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.June.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.July.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.August.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.September.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.October.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.November.Data.DividendsPercent = informative.Data.DividendsPercent;
            informative.InformativeLinesTotalByMonth.December.Data.DividendsPercent = informative.Data.DividendsPercent;

            // January's RoyaltiesPercent keeps the value produced by InformativeLinesTotalByMonth.
            informative.InformativeLinesTotalByMonth.February.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.March.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.April.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.May.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.June.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.July.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.August.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.September.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.October.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.November.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            informative.InformativeLinesTotalByMonth.December.Data.RoyaltiesPercent = informative.Data.RoyaltiesPercent;
            
            // Stored only when the index holds no 6C form for this contractor and company.
            Informative4806C informativeInDb =
                _session.Query<Informative4806C, I4806CIndex>()
                .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                .OrderByDescending(x => x.CreatedOn).FirstOrDefault();

            if (informativeInDb == null)
            {
                bulkInsert.Store(informative);
            }
        }
        

        /// <summary>
        /// Per-payment builder for I480_7. It is separate from the generic path because each form
        /// also needs a distributions total and a monthly summary computed from its own payment.
        /// </summary>
        private void Process4807MakeInformativeForEachPayment(List<Payment> payments, string companyId, Contractor contractor, BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4807, I4807Index>(), companyId);

            foreach (var payment in payments)
            {
                // Existence is checked by payment Id, as in the generic path, and only decides
                // whether the form built below is stored.
                var informativeInDb =
                    _session.Query<Informative4807, I4807Index>()
                    .Where(x => x.PaymentId.Contains(payment.Id) && x.CompanyId == companyId)
                    .OrderByDescending(x => x.CreatedOn).FirstOrDefault();

                var informative = (Informative4807) PaymentToInformativeMapper.Map(InformativeType.I480_7, payment, contractor);
                informative.PaymentId = new List<string>() {payment.Id};
                                
                // Distributions.Total is set from the calculator's static method, replacing any
                // value the mapper put there.
                informative.Data.Distributions.Total = CalculatePayment7Summary.GetDistributionsTotal(payment);

                // A new calculator instance is made for each payment; its summary covers that one
                // payment.
                var calcPayment7 = new CalculatePayment7Summary();

                informative.MonthlySummary = calcPayment7.GetMonthlySummary(new List<Payment> {payment});

                if (informativeInDb == null)
                {
                    bulkInsert.Store(informative);
                }
            }
        }

        /// <summary>
        /// Summed-form builder for 7E: one form per contractor listing all payment Ids, stored only
        /// when no 7E form exists for this contractor and company.
        /// </summary>
        private void Process4807EPayments(List<Payment> payments, Contractor contractor, string companyId, BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4807E, I4807EIndex>(), companyId);

            var sum = CalculatePayment7ESummary.Sum(payments, companyId, contractor.Id);
            
            var informative = (Informative4807E)PaymentToInformativeMapper.Map(InformativeType.I480_7E, sum, contractor);
            if (informative == null)
            {
                return;
            }
            
            informative.PaymentId = new List<string>();
            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            Informative4807E informativeInDb =
                    _session.Query<Informative4807E, I4807EIndex>()
                    .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                    .OrderByDescending(x => x.CreatedOn).FirstOrDefault();

            if (informativeInDb == null)
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Summed-form builder for 7F, with the same steps as 7E but using the 7F calculator and
        /// index.
        /// </summary>
        private void Process4807FPayments(List<Payment> payments, Contractor contractor, string companyId, BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4807F, I4807FIndex>(), companyId);

            var sum = CalculatePayment7FSummary.Sum(payments, companyId, contractor.Id);
            
            var informative = (Informative4807F)PaymentToInformativeMapper.Map(InformativeType.I480_7F, sum, contractor);
            if (informative == null)
            {
                return;
            }
            
            informative.PaymentId = new List<string>();
            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            Informative4807F informativeInDb =
                _session.Query<Informative4807F, I4807FIndex>()
                .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                .OrderByDescending(x => x.CreatedOn).FirstOrDefault();

            if (informativeInDb == null)
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Summed-form builder for 7G, with the same steps as 7E but using the 7G calculator and
        /// index.
        /// </summary>
        private void Process4807GPayments(List<Payment> payments, Contractor contractor, string companyId, BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4807G, I4807GIndex>(), companyId);

            var sum = CalculatePayment7GSummary.Sum(payments, companyId, contractor.Id);
            
            var informative = (Informative4807G)PaymentToInformativeMapper.Map(InformativeType.I480_7G, sum, contractor);
            if (informative == null)
            {
                return;
            }
            
            informative.PaymentId = new List<string>();
            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            Informative4807G informativeInDb =
                _session.Query<Informative4807G, I4807GIndex>()
                .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                .OrderByDescending(x => x.CreatedOn).FirstOrDefault();

            if (informativeInDb == null)
            {
                bulkInsert.Store(informative);
            }
        }
        
        /// <summary>
        /// Clears AmendedBy on forms whose amending form no longer exists
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <param name="companyId"></param>
        private void RemoveAmendedBy<T>(IRavenQueryable<T> query, string companyId) where T : InformativeReturnBase
        {
            // Collects every form of this query's type for the company whose AmendedBy is neither
            // null nor empty, for all contractors, so the scan is company-wide on each call.
            var amendedInformatives =
                query.Where(x => x.CompanyId == companyId 
                                && x.AmendedBy != null
                                && x.AmendedBy != string.Empty)
                            .ToList();
            
            foreach (var informative in amendedInformatives)
            {
                // AmendedBy is matched against form Ids found through the same query; only a miss
                // triggers the patch.
                var originalAmendedInformativeInDb = query.FirstOrDefault(x => x.CompanyId == companyId && x.Id == informative.AmendedBy);
                if (originalAmendedInformativeInDb == null)
                {
                    // The patch goes through the store's database commands rather than the
                    // session, so it is applied without a SaveChanges call. Example: form A has
                    // AmendedBy pointing to B; if no form B is found, A's AmendedBy is set to
                    // null.
                    _session.Advanced.DocumentStore.DatabaseCommands.Patch(informative.Id, new[]
                    {
                        new PatchRequest
                        {
                            Type = PatchCommandType.Set,
                            Name = "AmendedBy",
                            Value = null
                        }
                    });
                }
            }
        }
    }
}
