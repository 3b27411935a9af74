/*
 * Gathers usage statistics from one application's data store and hands them off to be saved
 * elsewhere. Handle streams companies from Company_Search and, for each distinct company, builds a
 * PrPayCompanyStats from index queries. These give contractor and payroll counts, employee and
 * payment breakdowns from two reducer indexes, and a count for each IRS form type. Companies are
 * stored under an MD5 hash of their key, while the raw key drives every query. The collected
 * PrPayStats is sent as a SaveStatisticsCommand once the reading session is closed.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RalmeVia.Config;
    using Data;
    using Data.Entities;
    using Data.Indexes;
    using Data.Reducers;
    using Licensing.Data.Entities;
    using BrataLorServer.Models.V1.Entities;
    using Raven.Client;
    using simplyCQRS;
    using simplyCQRS.Saga;
    using Utils.Helpers;
    using Licensing.CQRS.Queries;
    using Licensing.CQRS.Commands;

    /// <summary>
    /// The application's data is read from DocumentStore; results are saved through
    /// RalmeViaDocumentStore.
    /// </summary>
    public class StatisticsGatherSaga : ISaga
    {
        /// <summary>
        /// Copied into PrPayStats.ApplicationId to tag the gathered statistics.
        /// </summary>
        public string Application { get; set; }
        public IDocumentStore DocumentStore { get; set; }
        public IDocumentStore RalmeViaDocumentStore { get; set; }
    }

    public class StatisticsGatherSagaHandler : SagaHandler<StatisticsGatherSaga>
    {
        public override void Handle(StatisticsGatherSaga saga)
        {
            var stats = new PrPayStats();

            // All reads go through this one session opened on the source store.
            using (var session = saga.DocumentStore.OpenSession())
            {
                // Each company costs eleven queries on this one session, so the per-session
                // request cap is lifted.
                session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
                stats.ApplicationId = saga.Application;
                // Preparers are counted once for the whole application, not per company.
                stats.PreparerCount = session.Query<Preparer>().Count();
                stats.CompanyStats = new List<PrPayCompanyStats>();

                var companies = session.Query<Company_Search.Result, Company_Search>();

                using (var enumerator = session.Advanced.Stream(companies))
                {
                    while (enumerator.MoveNext())
                    {
                        // The stored CompanyId is the hash. The unhashed key is used only for the
                        // queries below.
                        var hashedCompanyId = Md5Hash.Get(enumerator.Current.Key);

                        // If the stream yields the same key twice, only the first is kept. The
                        // check scans the list collected so far.
                        if (stats.CompanyStats.Any(x => x.CompanyId == hashedCompanyId)) continue;
                    
                        // Quarter lock use comes straight from the streamed Company_Search result.
                        var companyStats = new PrPayCompanyStats { CompanyId = hashedCompanyId, UsingQuarterLockFeature = enumerator.Current.Document.HasQuarterLocked };

                        companyStats.ContractorCount = session.Query<Contractor_Search.Result, Contractor_Search>()
                                                              .Count(x => x.CompanyId == enumerator.Current.Key);

                        // The first reducer result for the company is used. When none exists, the
                        // employee counts on companyStats keep their default values.
                        var employeeStats = session.Query<Stats_EmployeeStatsReducer.Result, Stats_EmployeeStatsReducer>()
                                                   .FirstOrDefault(x => x.CompanyId == enumerator.Current.Key);

                        if(employeeStats != null)
                        {
                            companyStats.EmployeeCount = employeeStats.TotalCount;
                            companyStats.EmployeeRegularCount = employeeStats.RegularCount;
                            companyStats.EmployeeAgriculturalCount = employeeStats.AgriculturalCount;
                            companyStats.EmployeeChauffeurCount = employeeStats.ChauffeurCount;
                            companyStats.EmployeeHouseholdCount = employeeStats.HouseholdCount;
                            companyStats.EmployeeShareholderCount = employeeStats.ShareholderCount;
                            companyStats.EmployeeExemptSalaryACount = employeeStats.ExemptCodeACount;
                            companyStats.EmployeeExemptSalaryBCount = employeeStats.ExemptCodeBCount;
                            companyStats.EmployeeExemptSalaryCCount = employeeStats.ExemptCodeCCount;
                            companyStats.EmployeeExemptSalaryDCount = employeeStats.ExemptCodeDCount;
                            companyStats.EmployeeExemptSalaryECount = employeeStats.ExemptCodeECount;
                        }

                        // Payment counts follow the same pattern: with no result, they stay at
                        // their defaults.
                        var paymentStats = session.Query<Stats_PaymentStatsReducer.Result, Stats_PaymentStatsReducer>()
                                                        .FirstOrDefault(x => x.CompanyId == enumerator.Current.Key);

                        if(paymentStats != null)
                        {
                            companyStats.Payment6ABCount = paymentStats.I6ABCount;
                            companyStats.Payment6CCount = paymentStats.I6CCount;
                            companyStats.Payment6DCount = paymentStats.I6DCount;
                            companyStats.Payment7Count = paymentStats.I7Count;
                            companyStats.Payment7ACount = paymentStats.I7ACount;
                            companyStats.Payment7BCount = paymentStats.I7BCount;
                            companyStats.Payment7CCount = paymentStats.I7CCount;
                            companyStats.Payment7DCount = paymentStats.I7DCount;
                        }

                        companyStats.PayrollCount = session.Query<Payroll_Search.Result, Payroll_Search>()
                                                           .Count(x => x.CompanyId == enumerator.Current.Key);

                        companyStats.Total940Count = session.Query<IRS940, IRS940Index>()
                                                            .Count(x => x.CompanyId == enumerator.Current.Key);

                        companyStats.Total941Count = session.Query<IRS941, IRS941Index>()
                                                            .Count(x => x.CompanyId == enumerator.Current.Key);

                        // The X forms are matched on CompanyInformation.Id, the other forms on
                        // CompanyId.
                        companyStats.Total941XCount = session.Query<IRS941X, IRS941XIndex>()
                                                            .Count(x => x.CompanyInformation.Id == enumerator.Current.Key);

                        companyStats.Total943Count = session.Query<IRS943, IRS943Index>()
                                                            .Count(x => x.CompanyId == enumerator.Current.Key);

                        companyStats.Total943XCount = session.Query<IRS943X, IRS943XIndex>()
                                                            .Count(x => x.CompanyInformation.Id == enumerator.Current.Key);

                        companyStats.Total944Count = session.Query<IRS944, IRS944Index>()
                                                            .Count(x => x.CompanyId == enumerator.Current.Key);

                        companyStats.Total944XCount = session.Query<IRS944X, IRS944XIndex>()
                                                            .Count(x => x.CompanyInformation.Id == enumerator.Current.Key);

                        stats.CompanyStats.Add(companyStats);
                    }
                }
            }

            // Sent after the source session is disposed. The save targets RalmeViaDocumentStore,
            // not the store the data came from.
            Bus.Send(new SaveStatisticsCommand { Stats = stats, DocumentStore = saga.RalmeViaDocumentStore });
        }
    }
}
