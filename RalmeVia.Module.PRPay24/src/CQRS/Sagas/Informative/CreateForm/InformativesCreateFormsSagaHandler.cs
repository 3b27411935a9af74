/*
 * Builds informative tax return documents for one company and one informative type from payments
 * grouped per contractor, and reports progress from 1 to 100 as it goes. Handle checks that the
 * company has contractors, waits for indexes, removes earlier forms of the type through a command,
 * then pages through the PaymentsByContractorReducer index 1024 rows at a time. Each row's
 * contractor is loaded, and its payments go to a per-type routine that either sums them into one
 * informative per contractor or maps one informative per payment. Every routine first clears
 * AmendedBy links whose target informative is no longer found. It then writes through the page's
 * shared bulk insert only when its index query finds no matching informative. All routines share
 * the one document session, whose request limit the constructor lifts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using RalmeVia.Utils.Extensions;
using Raven.Abstractions.Data;
using Raven.Abstractions.Linq;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay24.CQRS.Commands;
using RalmeVia.Module.PRPay24.CQRS.Queries;
using RalmeVia.Module.PRPay24.Data.Entities;
using RalmeVia.Module.PRPay24.Data.Entities.Informatives;
using RalmeVia.Module.PRPay24.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay24.Data.Enums;
using RalmeVia.Module.PRPay24.Data.Indexes;
using RalmeVia.Module.PRPay24.Data.Reducers;
using RalmeVia.Module.PRPay24.Infrastructure.Calculations;
using RalmeVia.Module.PRPay24.Mappings;
using RalmeVia.Module.PRPay24.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay24.Models.I480;

namespace RalmeVia.Module.PRPay24.CQRS.Sagas.Informative.CreateForm
{
    /// <summary>
    /// Saga handler whose Bus member is used for queries, commands and nested sagas. One instance
    /// works through one session for a whole run, so reads go through that session while writes go
    /// through bulk inserts or direct database patches.
    /// </summary>
    public class InformativesCreateFormsSagaHandler :
        SagaHandler<InformativesCreateFormsSaga>
    {
        /// <summary>
        /// Session shared by every method: reducer paging, contractor loads, existence checks and
        /// RemoveAmendedBy all read through it, and its DocumentStore supplies the bulk inserts,
        /// the patches and the index waits.
        /// </summary>
        private readonly IDocumentSession _session;
        private readonly ILogger _logger;
        /// <summary>
        /// Separate NLog logger named "Server", used only for the missing-contractor warning;
        /// progress messages go through the injected logger instead.
        /// </summary>
        private readonly NLog.Logger _nlog = LogManager.GetLogger("Server");

        public InformativesCreateFormsSagaHandler(IDocumentSession session, ILogger logger)
        {
            _session = session;
            // A run makes one reducer query per page plus, for every contractor, loads and several
            // index queries in this same session, so the per-session request cap is lifted to keep
            // the client from refusing requests partway through.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _logger = logger;
        }

        public override void Handle(InformativesCreateFormsSaga saga)
        {
            // Company and application come from bus queries; the application's Year later
            // restricts which reducer rows are read, and the company Id scopes every query and
            // write.
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = saga.CompanyId });
            var app = Bus.Query<Application>(new ApplicationQuery());

            /*
             * At 1% progress
             */
            _logger.Info("1", HubType.Progress, null);

            /*
             * Some checks before generating the informatives
             */

            var hasContractors = _session.Query<Contractor>().Count(x => x.CompanyId == company.Id);
            // A company with no contractor document aborts the run here with that message key,
            // before any index wait or deletion has happened.
            if (hasContractors == 0)
            {
                 throw new Exception("UI_W2_Main_NoContractorsError");
            }

            /*
             * Wait for indexes
             */
            Bus.Execute(new WaitForNonStaleIndexesSaga
                {
                    DocumentStore = _session.Advanced.DocumentStore
                });

            /*
             * At 5%
             */
            _logger.Info("5", HubType.Progress, null);

            /*
             * Delete previous forms
             */
            Bus.Send(new InformativeDeleteFormsByTypeCommand
                {
                    CompanyId = company.Id,
                    InformativeType = saga.InformativeType
                });

            /*
             * At 10%
             */
            _logger.Info("10", HubType.Progress, null);

            // Filled by each page query; TotalResults feeds the progress percentage and
            // SkippedResults moves the next page's offset.
            RavenQueryStatistics queryResultStatistics;
            // Rows of the page just read; its Count decides whether another page follows.
            List<PaymentsByContractorReducer.Result> results;

            // Page size; a page returning fewer rows than this ends the loop.
            const int resultsPerPage = 1024;

            // Reset to 1 at the start of each page and raised after each processed row, so it
            // stays one ahead of the rows processed on that page.
            var iteration = 0;
            var currentPage = 0;
            // Running total of rows the server reported skipping; added to the offset so the next
            // Skip starts after everything the server has already walked past.
            var skippedResults = 0;
            // Last computed percentage; inside the loop only values from 20 to 98 are sent.
            var progressPercentage = 0;

            // Each pass reads one page and processes it inside its own bulk insert. The loop
            // continues while a page comes back full, so a total that is an exact multiple of 1024
            // costs one extra, empty query.
            do
            {
                // Disposing the bulk insert at the end of the page flushes what was stored during
                // it. The existence checks in the routines query indexes through the session, not
                // this operation.
                using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
                {
                    // Rows are filtered by company, informative type and application year, waiting
                    // for results that are non-stale as of now. Include returns each row's
                    // contractor in the same response, so the loads below can use the session's
                    // cache. Example offset: on the third page (currentPage 2) with 5 rows skipped
                    // so far, Skip is 2*1024+5 = 2053.
                    results = _session.Query<PaymentsByContractorReducer.Result, PaymentsByContractorReducer>()
                                      .Customize(x => x.WaitForNonStaleResultsAsOfNow())
                                      .Where(x => x.CompanyId  == company.Id &&
                                                  x.InformativeType == saga.InformativeType &&
                                                  x.Year == app.Year)
                                      .Include<PaymentsByContractorReducer.Result, Contractor>(i => i.ContractorId)
                                      .Statistics(out queryResultStatistics)
                                      .Skip((currentPage * resultsPerPage) + skippedResults)
                                      .Take(resultsPerPage)
                                      .ToList();

                    // Reset per page; it counts up only for rows that reach the switch.
                    iteration = 1;
                    foreach (var result in results)
                    {
                        // Rows without a contractor id, or with no payments, are passed over and
                        // do not advance progress.
                        if (result.ContractorId != null)
                        {
                            // Materialized once because the per-type routine enumerates the list
                            // several times.
                            var payments = result.Payments.ToList();

                            if (payments.Count > 0)
                            {
                                Contractor contractor;

                                // Get dynamic object
                                var document = _session.Load<object>(result.ContractorId) as IDynamicJsonObject;
                                // The untyped load yields a dynamic JSON wrapper when the stored
                                // document comes back that way; its inner JSON is then cast to
                                // Contractor and the Id is set from the row's key. When it does
                                // not, a typed load is tried.
                                if (document == null)
                                {
                                    contractor = _session.Load<Contractor>(result.ContractorId);
                                }
                                else
                                {
                                    contractor = document.Inner.CastTo<Contractor>();
                                    contractor.Id = result.ContractorId;
                                }
                                
                                // A contractor id that resolves to no document is logged and
                                // skipped; continue also bypasses the iteration count and progress
                                // update for that row.
                                if (contractor == null)
                                {
                                    _nlog.Warn($"Attempting to create an informative for a non-existing contractor: {result.ContractorId}. Skipping.");
                                    continue;
                                }

                                // Each informative type picks a routine. 6C, 6SP, 7E, 7F and 7G
                                // sum all payments into one informative per contractor; 6A and 6B
                                // sum some payments and map the rest one by one; 6D, 6G, 7, 7A,
                                // 7B, 7C and 7D map one informative per payment. A type with no
                                // case stores nothing but still advances progress.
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
                                        // No monthly summary calculator is passed, so the mapped
                                        // document keeps whatever MonthlySummary the mapper
                                        // produced.
                                        MakeInformativeForEachPayment(payments,
                                                                      _session.Query<Informative4806D, I4806DIndex>(),
                                                                      saga.InformativeType, null, company.Id, contractor, bulkInsert);
                                        break;
                                    case InformativeType.I480_6G:
                                        MakeInformativeForEachPayment(payments,
                                                                      _session.Query<Informative4806G, I4806GIndex>(),
                                                                      saga.InformativeType, null, company.Id, contractor, bulkInsert);
                                        break;
                                    // The saga's flag decides whether a summed total of 500 or
                                    // less is still stored; see AllowLessThan500.
                                    case InformativeType.I480_6SP:
                                        Process4806spPayments(payments,
                                                                      contractor, company.Id, bulkInsert,
                                                                      saga.CreateI480SPLessThan500);
                                        break;
                                    case InformativeType.I480_7:
                                        // Form 7 has its own routine because it also fills the
                                        // distributions total and the monthly summary from each
                                        // payment.
                                        Process4807MakeInformativeForEachPayment(payments, company.Id, contractor, bulkInsert);
                                        break;
                                    case InformativeType.I480_7A:
                                        MakeInformativeForEachPayment(payments,
                                                                      _session.Query<Informative4807A, I4807AIndex>(),
                                                                      saga.InformativeType, null, company.Id, contractor, bulkInsert);
                                        break;
                                    case InformativeType.I480_7B:
                                        // 7B and 7C pass a calculator, so
                                        // MakeInformativeForEachPayment replaces MonthlySummary
                                        // with one computed from the single payment.
                                        MakeInformativeForEachPayment(payments,
                                                                      _session.Query<Informative4807B, I4807BIndex>(),
                                                                      saga.InformativeType,
                                                                      new CalculatePayment7BSummary(), company.Id, contractor, bulkInsert);
                                        break;
                                    case InformativeType.I480_7C:
                                        MakeInformativeForEachPayment(payments,
                                                                      _session.Query<Informative4807C, I4807CIndex>(),
                                                                      saga.InformativeType,
                                                                      new CalculatePayment7CSummary(),
                                                                      company.Id, contractor, bulkInsert);
                                        break;
                                    case InformativeType.I480_7D:
                                        MakeInformativeForEachPayment(payments,
                                                                      _session.Query<Informative4807D, I4807DIndex>(),
                                                                      saga.InformativeType,
                                                                      null, company.Id, contractor, bulkInsert);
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

                                // Counted only for rows that reached the switch.
                                iteration++;

                                // Example: second page (currentPage 1), iteration 500,
                                // TotalResults 2000 gives (1024+500)/2000*100 = 76.2, sent as 76.
                                progressPercentage = CalculateProgress(iteration, currentPage, resultsPerPage, queryResultStatistics.TotalResults);

                                // Percentages under 20 are not sent, so the shown value never
                                // drops below the fixed 10 already reported; 99 and 100 are sent
                                // after the loop. Several rows can yield the same integer, which
                                // is then sent again.
                                if (progressPercentage >= 20 && progressPercentage < 99)
                                {
                                    _logger.Info(progressPercentage.ToString(), HubType.Progress, null);
                                }
                            }
                        }
                    }

                    // Advancing the page and the skipped total after processing sets the offset
                    // for the next query.
                    currentPage++;
                    skippedResults += queryResultStatistics.SkippedResults;
                }
            }
            while (results.Count == resultsPerPage);

            /*
            * At 99%
            */
            _logger.Info("99", HubType.Progress, null);
            // Waits again so the indexes reflect the bulk-inserted informatives before 100 is
            // reported.
            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });

            /*
             * At 100% done
             */
            _logger.Info("100", HubType.Progress, null);
        }

        /// <summary>
        /// Calculate the progress percentage taking into account the current saga
        /// iteration, the number of pages processed and the maximum amount of
        /// elements per page.
        /// </summary>
        private int CalculateProgress(int iteration, int currentPage, int elementsPerPage, int total)
        {
            // Rows on earlier full pages plus the current count, as a share of the server's total;
            // dividing by a double keeps the fraction. Example: currentPage 0, iteration 51, total
            // 100 gives 51.0.
            var value = (((currentPage * elementsPerPage) + iteration) / (double)total) * 100;

            // Values over 100 are clamped; otherwise the cast truncates, so 76.9 becomes 76.
            return value > 100 ? 100 : (int)value;
        }

        /// <summary>
        /// Maps one informative per payment and skips payments that an indexed informative of the
        /// company already lists. The passed query fixes the document type and index that are
        /// checked. When monthlySummary is not null, it replaces MonthlySummary on types that have
        /// that property. Stale-link cleanup runs first, once per call, which means once per
        /// contractor.
        /// </summary>
        private void MakeInformativeForEachPayment<T>(List<Payment> payments,
                                              IRavenQueryable<T> query,
                                              InformativeType informativeType,
                                              IMonthlySummary monthlySummary,
                                              string companyId,
                                              Contractor contractor,
                                              BulkInsertOperation bulkInsert)
            where T : InformativeReturnBase
        {
            // Runs before any new documents are written for this contractor, through the same
            // query.
            RemoveAmendedBy(query, companyId);

            foreach (var payment in payments)
            {
                // Existence is tested by payment id within the company through the index, so a
                // payment already listed on any informative of this type, including a summed one,
                // is not written again.
                var existingInformative = query.FirstOrDefault(x => x.PaymentId.Contains(payment.Id) && x.CompanyId == companyId);
                // The mapper returns the base type; the cast to T throws an InvalidCastException
                // if the mapper yields another class for this informative type.
                var informative = (T)PaymentToInformativeMapper.Map(informativeType, payment, contractor);
                // Each document produced here lists exactly one payment id.
                informative.PaymentId = new List<string>() { payment.Id };

                // MonthlySummary is looked up by name at run time, so a type without a property of
                // that name keeps the mapper's values and the calculator goes unused.
                if (monthlySummary != null && informative.GetType().GetProperty("MonthlySummary") != null)
                {
                    var prop = informative.GetType().GetProperty("MonthlySummary");
                    // The summary is built from a one-element list holding just this payment.
                    var result = monthlySummary.GetMonthlySummary(new List<Payment>() { payment });
                    if (prop != null)
                    {
                        prop.SetValue(informative, result, null);
                    }
                }

                // The document is mapped either way but stored only when the index lookup found
                // nothing.
                if (existingInformative == null)
                {
                    bulkInsert.Store(informative);
                }
            }
        }

        /// <summary>
        /// True when the saga asked for small totals too, or when the total is strictly above 500.
        /// With the flag off, 500.00 is rejected and 500.01 is accepted.
        /// </summary>
        private bool AllowLessThan500(bool createI480SPLessThan500, decimal total)
        {
            return createI480SPLessThan500 || total > 500m;
        }

        /// <summary>
        /// Builds a single 6SP informative per contractor from the sum of all its payments and
        /// records which 500 options applied. It is stored only when no 6SP for this contractor and
        /// company is indexed yet and AllowLessThan500 accepts the summed AmountPaid total.
        /// </summary>
        private void Process4806spPayments(List<Payment> payments,
                                            Contractor contractor,
                                            string companyId,
                                            BulkInsertOperation bulkInsert,
                                            bool createI480SPLessThan500)
        {
            // Clears stale AmendedBy links on the company's 6SP informatives before the existence
            // check below.
            RemoveAmendedBy(_session.Query<Informative4806SP, I4806SPIndex>(), companyId);

            // Sum collapses the contractor's payments into one value that the mapper turns into a
            // document.
            var sumPayments = CalculatePayment6SPSummary.Sum(payments, companyId, contractor.Id);

            var informative = (Informative4806SP)PaymentToInformativeMapper.Map(InformativeType.I480_6SP, sumPayments, contractor);

            // A null from the mapper ends the routine without writing anything.
            if (informative == null)
            {
                return;
            }

            // The summed document lists every payment id that went into it.
            informative.PaymentId = new List<string>();

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            /*
             *  Including properties "IndividualAccount", "Employer" or filtering by differetn company criteria
             *  when loading the same document id produces the "system cannot take a non generic document and make it generic"
             *  exception thrown from InformativeConverter.FromDynamicDocument(). To avoid such issue we reset patiently
             *  every included property.
             *  
             */
            var informativeExisted = _session.Query<Informative4806SP, I4806SPIndex>()
                                                .Where(x => x.ContractorId == contractor.Id &&
                                                            x.CompanyId == companyId)
                                                .OrderByDescending(x => x.CreatedOn)
                                                .FirstOrDefault();

            // Both option flags are recorded on the document whether or not it ends up stored.
            informative.CreatedWithAllowLessThan500Option = createI480SPLessThan500;
            // True when either the individuals line or the corporations line shows more than 500
            // paid with nothing positive withheld. Example: individuals paid 600 and withheld 0
            // gives true; paid 600 with 10 withheld on both lines gives false.
            informative.CreatedWithAllowMoreThan500Option =
                (informative.Data.AmountPaid.PaymentsServicesIndividualsWithholding > 500 &&
                    informative.Data.AmountWithheld.PaymentsServicesIndividualsWithholding <= 0) ||
                (informative.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding > 500 &&
                    informative.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding <= 0);

            // The existence check is per contractor, not per payment, so once any 6SP exists for
            // the contractor no new one is written, even when the payments differ.
            if (informativeExisted == null && AllowLessThan500(createI480SPLessThan500, informative.Data.AmountPaid.Total))
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Process the 6A informatives.
        /// Payments that have at least one the tax treatment values different to 1 are sent to a different 6B informative
        /// according to the PC #12-047
        /// </summary>
        /// <param name="payments"></param>
        /// <param name="contractor"></param>
        /// <param name="companyId"></param>
        /// <param name="bulkInsert"></param>
        private void Process4806APayments(List<Payment> payments,
                                            Contractor contractor,
                                            string companyId,
                                            BulkInsertOperation bulkInsert)
        {
            // Cleanup runs here, and again inside MakeInformativeForEachPayment when per-payment
            // documents are made.
            RemoveAmendedBy(_session.Query<Informative4806A, I4806AIndex>(), companyId);

            /*
             * All payments must be compacted in a single informative except for those payments with tax different than 1
             */
            var paymentsWithTaxTreatmentOne = payments.Where(payment =>
            {
                // Each payment is converted to the 6A model to read its AmountPaid lines; the same
                // conversion is repeated in the second filter below.
                var paymentJson = (I480_6A)InformativeJsonDocumentConverter<I480_6A>.Convert(payment);

                // A payment joins the summed group only when all five of these amounts are exactly
                // zero.
                if (paymentJson.AmountPaid.InterestSection04 == 0.0m &&
                    paymentJson.AmountPaid.InterestSection05B == 0.0m &&
                    paymentJson.AmountPaid.OtherInterests == 0.0m &&
                    paymentJson.AmountPaid.DividendsNoWithholding == 0.0m &&
                    paymentJson.AmountPaid.CapitalGainDistributions == 0.0m)
                {
                    return true;
                }
                return false;
            }).ToList();

            // Without such payments no summed 6A is created, and only the per-payment branch can
            // write.
            if (paymentsWithTaxTreatmentOne.Count > 0)
            {
                // Example: three payments with all five lines at zero become one summed
                // informative whose PaymentId holds those three ids.
                var sumPayments = CalculatePayment6ASummary.Sum(paymentsWithTaxTreatmentOne, companyId, contractor.Id);

                var informative = (Informative4806A)PaymentToInformativeMapper.Map(InformativeType.I480_6A, sumPayments, contractor);

                // Returning here also skips the per-payment branch below, so a null mapping leaves
                // this contractor with no new 6A at all.
                if (informative == null)
                {
                    return;
                }

                informative.PaymentId = new List<string>();

                foreach (var payment in paymentsWithTaxTreatmentOne)
                {
                    informative.PaymentId.Add(payment.Id);
                }

                /*
                 *  Including properties "IndividualAccount", "Employer" or filtering by differetn company criteria
                 *  when loading the same document id produces the "system cannot take a non generic document and make it
                 *  generic" exception thrown from InformativeConverter.FromDynamicDocument(). To avoid such issue we reset
                 *  patiently every included property.
                 *  
                 */

                var informativeExisted = _session.Query<Informative4806A, I4806AIndex>()
                                                  .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                                                  .OrderByDescending(x => x.CreatedOn)
                                                  .FirstOrDefault();

                // Any 6A already indexed for the contractor and company, summed or per-payment,
                // keeps the summed one from being stored.
                if (informativeExisted == null)
                {
                    bulkInsert.Store(informative);
                }
            }

            /*
             * Get those payments that have a tax different than 1 and set them in a separate list
             */
            var paymentsWithTaxTreatmentDifferentThanOne = payments.Where(payment =>
            {
                // Converted again; this group takes payments with any of the five amounts above
                // zero.
                var paymentJson = (I480_6A)InformativeJsonDocumentConverter<I480_6A>.Convert(payment);
                // The two filters are not complements. A payment whose five lines are zero or
                // negative, with at least one negative, falls in neither group and gets no
                // informative; for example InterestSection04 at -10 with the rest at 0.
                if (paymentJson.AmountPaid.InterestSection04 > 0.0m ||
                    paymentJson.AmountPaid.InterestSection05B > 0.0m ||
                    paymentJson.AmountPaid.OtherInterests > 0.0m ||
                    paymentJson.AmountPaid.DividendsNoWithholding > 0.0m ||
                    paymentJson.AmountPaid.CapitalGainDistributions > 0.0m)
                {
                    return true;
                }
                return false;
            }).ToList();

            if (paymentsWithTaxTreatmentDifferentThanOne.Count > 0)
            {
                // These payments get one informative each, with no monthly summary calculator.
                MakeInformativeForEachPayment(paymentsWithTaxTreatmentDifferentThanOne,
                                              _session.Query<Informative4806A, I4806AIndex>(),
                                              InformativeType.I480_6A, null, companyId, contractor, bulkInsert);
            }
        }

        /// <summary>
        /// Process the 6B informatives.
        /// All payments are compacted in a single informative except for those with tax differnt than 1.
        /// In this case, each payment will be a different US-6B informative.
        /// </summary>
        /// <param name="payments"></param>
        /// <param name="contractor"></param>
        /// <param name="companyId"></param>
        /// <param name="bulkInsert"></param>
        private void Process4806BPayments(List<Payment> payments,
                                            Contractor contractor,
                                            string companyId,
                                            BulkInsertOperation bulkInsert)
        {
            // Same split as 6A but over twelve amounts: the paid and the withheld value of each of
            // six lines.
            RemoveAmendedBy(_session.Query<Informative4806B, I4806BIndex>(), companyId);

            /*
             * All payments must be compacted into a single informative except for those that has at least one of the tax treatment
             * different to 1
             */
            var paymentsWithTaxTreatmentOne = payments.Where(payment =>
            {
                var paymentJson = (I480_6B)InformativeJsonDocumentConverter<I480_6B>.Convert(payment);

                // A payment joins the summed group only when all twelve paid and withheld amounts
                // are exactly zero.
                if (paymentJson.AmountPaid.DividendsWithhold15 == 0.0m &&
                    paymentJson.AmountWithheld.DividendsWithhold15 == 0.0m &&
                    paymentJson.AmountPaid.DividendsSubjectPreferentialRateSpecialAct == 0.0m &&
                    paymentJson.AmountWithheld.DividendsSubjectPreferentialRateSpecialAct == 0.0m &&
                    paymentJson.AmountPaid.InterestSection04 == 0.0m &&
                    paymentJson.AmountWithheld.InterestSection04 == 0.0m &&
                    paymentJson.AmountPaid.InterestSection05B == 0.0m &&
                    paymentJson.AmountWithheld.InterestSection05B == 0.0m &&
                    paymentJson.AmountPaid.DividendsIndustrial == 0.0m &&
                    paymentJson.AmountWithheld.DividendsIndustrial == 0.0m &&
                    paymentJson.AmountPaid.DividendsAct142017 == 0.0m &&
                    paymentJson.AmountWithheld.DividendsAct142017 == 0.0m
                    
                    )
                {
                    return true;
                }
                return false;
            }).ToList();

            if (paymentsWithTaxTreatmentOne.Count > 0)
            {
                // Sums only the payments that passed the all-zero test.
                var sumPayments = CalculatePayment6BSummary.Sum(paymentsWithTaxTreatmentOne, companyId, contractor.Id);

                var informative = (Informative4806B)PaymentToInformativeMapper.Map(InformativeType.I480_6B, sumPayments, contractor);

                if (informative == null)
                {
                    // Returning here also skips the per-payment branch, so no 6B is written for
                    // this contractor.
                    return;
                }

                /*
                 *  The monthly summary must be calculated differently in case of 6B and 6C informatives
                 *  because they come from the sum of different payments
                 *  We must overwrite the addition value generated by the mapper with the real monthly summary
                 */
                informative.PaymentId = new List<string>();

                // The id list is built from all of the contractor's payments, not only the summed
                // group, so it also names payments that get their own 6B below.
                foreach (var payment in payments)
                {
                    informative.PaymentId.Add(payment.Id);
                }

                // The monthly summary is recomputed from the summed group and replaces what the
                // mapper produced.
                informative.MonthlySummary = CalculatePayment6BSummary.GetMonthlySummary(paymentsWithTaxTreatmentOne);
                // Month lines also come from the summed group. Afterwards the document-level
                // DividendsPercent is copied into all twelve months and CapitalAsset into February
                // to December, so January's CapitalAsset keeps the computed value.
                informative.InformativeLinesTotalByMonth = CalculatePayment6BSummary.InformativeLinesTotalByMonth(paymentsWithTaxTreatmentOne, companyId, contractor);

                /*
                 * Asignar el dividendos % en caso de ser incompleto
                 */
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
                /*
                 * Asignar el % en caso de ser incompleto
                 */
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

                /*
                 *  Including properties "IndividualAccount", "Employer" or filtering by differetn company criteria
                 *  when loading the same document id produces the "system cannot take a non generic document and make it
                 *  generic" exception thrown from InformativeConverter.FromDynamicDocument(). To avoid such issue we reset
                 *  patiently every included property.
                 *  
                 */
                var informativeExisted = _session.Query<Informative4806B, I4806BIndex>()
                                                    .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                                                    .OrderByDescending(x => x.CreatedOn)
                                                    .FirstOrDefault();

                // Any 6B already indexed for the contractor and company blocks the summed
                // document.
                if (informativeExisted == null)
                {
                    bulkInsert.Store(informative);
                }
            }

            /*
             * Get those payments that have a tax different than 1 and set them in a separate list
             */
            var paymentsWithTaxTreatmentDifferentThanOne = payments.Where(payment =>
            {
                var paymentJson = (I480_6B)InformativeJsonDocumentConverter<I480_6B>.Convert(payment);
                // Any amount above zero puts the payment in the one-per-payment group. As with 6A,
                // a payment with only zero or negative amounts and at least one negative falls in
                // neither group.
                if (paymentJson.AmountPaid.DividendsWithhold15 > 0.0m ||
                    paymentJson.AmountWithheld.DividendsWithhold15 > 0.0m ||
                    paymentJson.AmountPaid.DividendsSubjectPreferentialRateSpecialAct > 0.0m ||
                    paymentJson.AmountWithheld.DividendsSubjectPreferentialRateSpecialAct > 0.0m ||
                    paymentJson.AmountPaid.InterestSection04 > 0.0m ||
                    paymentJson.AmountWithheld.InterestSection04 > 0.0m ||
                    paymentJson.AmountPaid.InterestSection05B > 0.0m ||
                    paymentJson.AmountWithheld.InterestSection05B > 0.0m ||
                    paymentJson.AmountPaid.DividendsIndustrial > 0.0m ||
                    paymentJson.AmountWithheld.DividendsIndustrial > 0.0m ||
                    paymentJson.AmountPaid.DividendsAct142017 > 0.0m ||
                    paymentJson.AmountWithheld.DividendsAct142017 > 0.0m)
                {
                    return true;
                }
                return false;
            }).ToList();

            if (paymentsWithTaxTreatmentDifferentThanOne.Count > 0)
            {
                foreach (var payment in paymentsWithTaxTreatmentDifferentThanOne)
                {
                    // Each such payment is mapped on its own, and its summaries are computed from
                    // a one-element list.
                    var informative = (Informative4806B)PaymentToInformativeMapper.Map(InformativeType.I480_6B, payment, contractor);
                    informative.PaymentId = new List<string>() { payment.Id };

                    /*
                     *  The monthly summary must be calculated differently in case of 6B and 6C informatives
                     *  because they come from the sum of different payments
                     *  We must overwrite the addition value generated by the mapper with the real monthly summary
                     */
                    informative.MonthlySummary = CalculatePayment6BSummary.GetMonthlySummary(new List<Payment>() { payment });

                    // Month lines come from this payment alone; the percent copies that follow use
                    // the same January-to-December and February-to-December pattern as the summed
                    // 6B.
                    informative.InformativeLinesTotalByMonth = CalculatePayment6BSummary.InformativeLinesTotalByMonth(new List<Payment>() { payment }, companyId, contractor);

                    /*
                     * Asignar el dividendos % en caso de ser incompleto
                     */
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
                    /*
                     * Asignar el % en caso de ser incompleto
                     */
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

                    /*
                     *  Including properties "IndividualAccount", "Employer" or filtering by differetn company criteria
                     *  when loading the same document id produces the "system cannot take a non generic document and make it
                     *  generic" exception thrown from InformativeConverter.FromDynamicDocument(). To avoid such issue we reset
                     *  patiently every included property.
                     *  
                     */
                    var informativeExisted = _session.Query<Informative4806B, I4806BIndex>()
                                                        .Where(x => x.PaymentId.Contains(payment.Id) && x.CompanyId == companyId)
                                                        .OrderByDescending(x => x.CreatedOn)
                                                        .FirstOrDefault();

                    // Here the check is by payment id rather than by contractor, so a payment
                    // already listed on an indexed 6B is not written again.
                    if (informativeExisted == null)
                    {
                        bulkInsert.Store(informative);
                    }
                }
            }
        }

        /// <summary>
        /// Process the 6C informatives.
        /// Every payment will be compacted in only one informative.
        /// </summary>
        /// <param name="payments"></param>
        /// <param name="contractor"></param>
        /// <param name="companyId"></param>
        /// <param name="bulkInsert"></param>
        private void Process4806CPayments(List<Payment> payments,
                                            Contractor contractor,
                                            string companyId,
                                            BulkInsertOperation bulkInsert)
        {
            // Sums all payments, with no split, into one 6C per contractor.
            RemoveAmendedBy(_session.Query<Informative4806C, I4806CIndex>(), companyId);

            var sumPayments = CalculatePayment6CSummary.Sum(payments, companyId, contractor.Id);

            var informative = (Informative4806C)PaymentToInformativeMapper.Map(InformativeType.I480_6C, sumPayments, contractor);

            if (informative == null)
            {
                return;
            }

            informative.PaymentId = new List<string>();

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            /*
             *  The monthly summary must be calculated differently in case of 6B and 6C informatives
             *  because they come from the sum of different payments
             *  We must overwrite the addition value generated by the mapper with the real monthly summary
             */
            informative.MonthlySummary = CalculatePayment6CSummary.GetMonthlySummary(payments);
            // Month lines come from all payments. Afterwards DividendsPercent is copied into all
            // twelve months and RoyaltiesPercent into February to December, leaving January's
            // RoyaltiesPercent as computed.
            informative.InformativeLinesTotalByMonth = CalculatePayment6CSummary.InformativeLinesTotalByMonth(payments, companyId, contractor);

            /*
             * Asignar el dividendos % en caso de ser incompleto
             */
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
            /*
             * Asignar el % en caso de ser incompleto
             */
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

            /*
             *  Including properties "IndividualAccount", "Employer" or filtering by differetn company criteria
             *  when loading the same document id produces the "system cannot take a non generic document and make it
             *  generic" exception thrown from InformativeConverter.FromDynamicDocument(). To avoid such issue we reset
             *  patiently every included property.
             *  
             */
            var informativeExisted = _session.Query<Informative4806C, I4806CIndex>()
                                               .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                                               .OrderByDescending(x => x.CreatedOn)
                                               .FirstOrDefault();

            // Blocked by any indexed 6C for the contractor and company.
            if (informativeExisted == null)
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Maps one form 7 per payment, fills its distributions total and monthly summary from that
        /// payment, and stores it unless an indexed form 7 of the company already lists the payment
        /// id.
        /// </summary>
        private void Process4807MakeInformativeForEachPayment(List<Payment> payments,
                                                              string companyId,
                                                              Contractor contractor,
                                                              BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4807, I4807Index>(), companyId);

            foreach (var payment in payments)
            {
                // Looked up before mapping; the newest by CreatedOn is taken, though only whether
                // one exists matters here.
                var existingInformative = _session.Query<Informative4807, I4807Index>()
                                                    .Where(x => x.PaymentId.Contains(payment.Id) && x.CompanyId == companyId)
                                                    .OrderByDescending(x => x.CreatedOn)
                                                    .FirstOrDefault();

                var informative = (Informative4807)PaymentToInformativeMapper.Map(InformativeType.I480_7, payment, contractor);
                informative.PaymentId = new List<string>() { payment.Id };
                // Overwrites the mapper's distributions total with the value computed from this
                // payment.
                informative.Data.Distributions.Total = CalculatePayment7Summary.GetDistributionsTotal(payment);
                // A fresh calculator instance builds the summary from this single payment.
                informative.MonthlySummary = new CalculatePayment7Summary().GetMonthlySummary(new List<Payment>() { payment });

                if (existingInformative == null)
                {
                    bulkInsert.Store(informative);
                }
            }
        }

        /// <summary>
        /// 7E, 7F and 7G follow the same steps: sum all payments into one document, list every
        /// payment id on it, and store it unless one already exists for the contractor and company.
        /// </summary>
        private void Process4807EPayments(List<Payment> payments,
                                            Contractor contractor,
                                            string companyId,
                                            BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4807E, I4807EIndex>(), companyId);

            var sumPayments = CalculatePayment7ESummary.Sum(payments, companyId, contractor.Id);

            var informative = (Informative4807E)PaymentToInformativeMapper.Map(InformativeType.I480_7E, sumPayments, contractor);

            // A null mapping writes nothing.
            if (informative == null)
            {
                return;
            }

            informative.PaymentId = new List<string>();

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            /*
             *  Including properties "IndividualAccount", "Employer" or filtering by differetn company criteria
             *  when loading the same document id produces the "system cannot take a non generic document and make it
             *  generic" exception thrown from InformativeConverter.FromDynamicDocument(). To avoid such issue we reset
             *  patiently every included property.
             *  
             */
            var informativeExisted = _session.Query<Informative4807E, I4807EIndex>()
                                               .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                                               .OrderByDescending(x => x.CreatedOn)
                                               .FirstOrDefault();

            // Blocked by any indexed 7E for the contractor and company, so later payments do not
            // produce a second one.
            if (informativeExisted == null)
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Same steps as the 7E routine, with the 7F calculator, document type and index.
        /// </summary>
        private void Process4807FPayments(List<Payment> payments,
                                            Contractor contractor,
                                            string companyId,
                                            BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4807F, I4807FIndex>(), companyId);

            var sumPayments = CalculatePayment7FSummary.Sum(payments, companyId, contractor.Id);

            var informative = (Informative4807F)PaymentToInformativeMapper.Map(InformativeType.I480_7F, sumPayments, contractor);

            if (informative == null)
            {
                return;
            }

            informative.PaymentId = new List<string>();

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            /*
             *  Including properties "IndividualAccount", "Employer" or filtering by differetn company criteria
             *  when loading the same document id produces the "system cannot take a non generic document and make it
             *  generic" exception thrown from InformativeConverter.FromDynamicDocument(). To avoid such issue we reset
             *  patiently every included property.
             *  
             */
            var informativeExisted = _session.Query<Informative4807F, I4807FIndex>()
                                               .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                                               .OrderByDescending(x => x.CreatedOn)
                                               .FirstOrDefault();

            // Blocked by any indexed 7F for the contractor and company.
            if (informativeExisted == null)
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Same steps as the 7E routine, with the 7G calculator, document type and index.
        /// </summary>
        private void Process4807GPayments(List<Payment> payments,
                                            Contractor contractor,
                                            string companyId,
                                            BulkInsertOperation bulkInsert)
        {
            RemoveAmendedBy(_session.Query<Informative4807G, I4807GIndex>(), companyId);

            var sumPayments = CalculatePayment7GSummary.Sum(payments, companyId, contractor.Id);

            var informative = (Informative4807G)PaymentToInformativeMapper.Map(InformativeType.I480_7G, sumPayments, contractor);

            if (informative == null)
            {
                return;
            }


            informative.PaymentId = new List<string>();

            foreach (var payment in payments)
            {
                informative.PaymentId.Add(payment.Id);
            }

            /*
             *  Including properties "IndividualAccount", "Employer" or filtering by differetn company criteria
             *  when loading the same document id produces the "system cannot take a non generic document and make it
             *  generic" exception thrown from InformativeConverter.FromDynamicDocument(). To avoid such issue we reset
             *  patiently every included property.
             *  
             */
            var informativeExisted = _session.Query<Informative4807G, I4807GIndex>()
                                               .Where(x => x.ContractorId == contractor.Id && x.CompanyId == companyId)
                                               .OrderByDescending(x => x.CreatedOn)
                                               .FirstOrDefault();

            // Blocked by any indexed 7G for the contractor and company.
            if (informativeExisted == null)
            {
                bulkInsert.Store(informative);
            }
        }

        /// <summary>
        /// Clears AmendedBy on the company's informatives whose referenced informative is no longer
        /// found through the given query. The target is looked up through that same query, so a
        /// link to a document of another type or index also counts as not found. Callers run this
        /// once per contractor, so the same company-wide scan repeats for every contractor.
        /// </summary>
        private void RemoveAmendedBy<T>(IRavenQueryable<T> query, string companyId)
            where T : InformativeReturnBase
        {
            // Null and empty strings are both treated as no link; only non-empty links are
            // checked.
            var informativesWithAmendedBy = query
                .Where(x => x.CompanyId == companyId &&
                            x.AmendedBy != null &&
                            x.AmendedBy != "")
                .ToList();

            foreach (var informative in informativesWithAmendedBy)
            {
                // check if the amending informative is still available in the query
                var existingInformative = query
                    .FirstOrDefault(x => x.CompanyId == companyId &&
                                         x.Id == informative.AmendedBy);

                // No match through the index means the link is cleared.
                if (existingInformative == null)
                {
                    // The patch goes straight to the database through DatabaseCommands, outside
                    // the session's unit of work, so it applies at once; entity objects already
                    // loaded in the session keep their old value.
                    _session.Advanced.DocumentStore.DatabaseCommands.Patch(informative.Id, new[]
                        {
                            new PatchRequest
                                {
                                    // Set with a null value stores AmendedBy as null rather than
                                    // removing the property.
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
