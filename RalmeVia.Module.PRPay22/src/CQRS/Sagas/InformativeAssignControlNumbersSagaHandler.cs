/*
 * Gives free serial (control) numbers to a company's informative returns of one type that still
 * have none, then reports how many remain without a number. Handle loads the company and uses the
 * type to pick the matching entity and index for the generic helper. The helper builds a pool of
 * free numbers from the company's configured ranges minus the numbers already in use. It then
 * works through the unnumbered returns in pages of 1024, saving after each page, until either the
 * pool or the returns run out. A final WaitForNonStaleIndexesSaga lets later readers see the saved
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber
{
    using System.Linq.Expressions;
    using simplyCQRS;
    using simplyCQRS.Saga;

    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.CQRS.Queries;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
    using RalmeVia.Module.PRPay22.Data.Enums;
    using RalmeVia.Module.PRPay22.Data.Indexes;
    using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
    using RalmeVia.Module.PRPay22.Models;
    using RalmeVia.Utils.Helpers;

    using Raven.Client;
    using Raven.Client.Indexes;
    using Raven.Client.Linq;



    public class InformativeAssignControlNumbersSagaHandler : SagaHandler<InformativeAssignControlNumbersSaga, InformativeAssignControlNumbersSagaResult>
    {
        /// <summary>
        /// The one session shared by Handle and the helper; every page query, save and the final
        /// count go through it.
        /// </summary>
        private readonly IDocumentSession _session;


        public InformativeAssignControlNumbersSagaHandler(IDocumentSession session)
        {
            // The batch loop issues one query and one SaveChanges per page, plus a final count,
            // all in this session, so the client's per-session request limit is lifted to keep
            // large companies from hitting it.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            this._session = session;
        }

        public override InformativeAssignControlNumbersSagaResult Handle(InformativeAssignControlNumbersSaga saga)
        {
            var result = new InformativeAssignControlNumbersSagaResult();

            var company = this._session.Load<Company>(_session.GetStringId<Company>(saga.CompanyId));

            // Enum values without a case fall to default, which assigns nothing and leaves
            // LeftUnassigned at zero.
            switch (saga.InformativeType)
            {
                case InformativeType.I480_6A: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4806A, I4806AIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_6B: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4806B, I4806BIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_6C: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4806C, I4806CIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_6D: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4806D, I4806DIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_6G: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4806G, I4806GIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_6SP: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4806SP, I4806SPIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_7: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4807, I4807Index>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_7A: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4807A, I4807AIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_7B: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4807B, I4807BIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_7C: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4807C, I4807CIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_7D: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4807D, I4807DIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_7E: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4807E, I4807EIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_7F: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4807F, I4807FIndex>(company, saga.InformativeType, saga.Amended); break;
                case InformativeType.I480_7G: result.LeftUnassigned = this.AssignAndReturnUnassignedTotal<Informative4807G, I4807GIndex>(company, saga.InformativeType, saga.Amended); break;

                default: break;

            }

            // Blocks until the indexes have caught up, so queries made after this handler returns
            // see the serial numbers it just saved.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            return result;
        }

        private long AssignAndReturnUnassignedTotal<TReturn, TIndex>(Company company, InformativeType informativeType, bool amended)
                where TReturn : InformativeReturnBase
                where TIndex : AbstractIndexCreationTask, new()
        {
            // Numbers already taken for this company, type and amended flag; they are excluded
            // from every configured range below.
            var usedNumbers = Bus.Query<List<long>>(new InformativesSerialNumbersInUseQuery { CompanyId = company.Id, InformativeType = informativeType, Amended = amended });

            var hashSet = new HashSet<long>();

            // A null range collection counts as no ranges, which leaves the pool empty. Because
            // the pool is a HashSet, a number covered by two overlapping ranges is added only
            // once.
            foreach (var SNRange in MiscHelpers.GetInformativesSerialNumberCollection(company, informativeType, amended) ?? new List<SerialNumber>())
            {
                var available = SerialNumberUtil.GetAvailableNumbersForRange(SNRange.Start, SNRange.End, usedNumbers);
                hashSet.UnionWith(available.AvailableNumbers);
            }

            // With an empty pool nothing is assigned, and this exit returns the count of numbers
            // already in use rather than a count of unnumbered returns.
            if (hashSet.Count == 0)
                return usedNumbers.Count;


            // Only returns of this company and amended flag whose SerialNumber is still 0 qualify;
            // ordering by contractor SSN fixes the order in which returns receive numbers.
            IRavenQueryable<TReturn> queryable =
                    this._session.Query<TReturn, TIndex>()
                             .Where(x => x.CompanyId == company.Id
                                      && x.Amended == amended
                                      && x.SerialNumber == 0)
                             .OrderBy(x => x.Contractor.SSN);

            List<TReturn> currentList;
            RavenQueryStatistics stats;

            // The loop continues only while a full page of 1024 came back and numbers remain. For
            // example, 2500 unnumbered returns with 3000 free numbers gives pages of 1024, 1024
            // and 452, and the short last page ends the loop.
            do
            {
                // Each pass reruns the same query with no Skip. It advances because returns saved
                // with a number no longer match SerialNumber == 0. Waiting up to five minutes for
                // non-stale results makes sure the previous pass's saves have left the index
                // first.
                currentList = queryable
                                 .Customize(x => x.WaitForNonStaleResultsAsOfNow(TimeSpan.FromMinutes(5)))
                                 .Statistics(out stats)
                                 .Take(1 << 10)
                                 .ToList();

                foreach (TReturn informative in currentList)
                {
                    // The pool can run dry partway through a page; the remaining returns on that
                    // page keep SerialNumber 0.
                    if (hashSet.Count == 0)
                        break;

                    // The number given is whatever the set enumerates first, not necessarily the
                    // lowest free number.
                    informative.SerialNumber = hashSet.FirstOrDefault();
                    hashSet.Remove(informative.SerialNumber);
                }

                this._session.SaveChanges();

            } while (currentList.Count == 1 << 10 && hashSet.Count > 0);

            this._session.SaveChanges();

            // After waiting for the index to reflect the saves, this counts the returns that still
            // have SerialNumber 0, which becomes LeftUnassigned.
            return this._session
                .Query<TReturn, TIndex>().Customize(x => x.WaitForNonStaleResultsAsOfNow(TimeSpan.FromMinutes(5)))
                .LongCount(x => x.CompanyId == company.Id &&
                            x.Amended == amended &&
                            x.SerialNumber == 0);
        }
    }
}
