using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class ReportsOverviewQueryHandler : QueryHandler<ReportsOverviewQuery, ReportsOverviewModel>
    {
        private readonly IDocumentSession _session;

        public ReportsOverviewQueryHandler(IDocumentSession session)
        {
            // To prevent hitting the max request limit in RavenDB
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;

            _session = session;
        }

        public override ReportsOverviewModel Handle(ReportsOverviewQuery query)
        {
            var result = new ReportsOverviewModel();
            
            //load company info from session
            //check for company's preferences where we can store what reports they want
            //the user in the oviewrview page can select which forms they will uset during the year
            Company company = this._session.Load<Company>(query.CompanyId);
            ReportsOverviewPreferences reportsOverviewPreferences = company.Preferences.ReportsOverview;
            // Companies that never saved overview preferences get the defaults of a new
            // ReportsOverviewPreferences instead of a null reference below.
            if (reportsOverviewPreferences == null)
                reportsOverviewPreferences = new ReportsOverviewPreferences();
            
            //create the quarterly dictionary and add them into the dictionary
            result.Quarterly = new Dictionary<string, ReportOverview>(5);
            result.Quarterly.Add("941", this.GetQuarterlyReportStatus(company.Id, query.Year, reportsOverviewPreferences.Show941PR, 
                (string companyId) => this._session.Query<IRS941, IRS941Index>().Where(x => x.CompanyId == companyId)));

            result.Quarterly.Add("941x", Get941XStatus(company.Id, query.Year, reportsOverviewPreferences));

            result.Quarterly.Add("499", this.GetQuarterlyReportStatus(company.Id, query.Year, reportsOverviewPreferences.Show499R1B,
                (string companyId) => this._session.Query<Hacienda499R1B, Hacienda499R1BIndex>().Where(x => x.CompanyId == companyId)));

            result.Quarterly.Add("unemployment", this.GetQuarterlyReportStatus(company.Id, query.Year, reportsOverviewPreferences.ShowUnemployment,
                (string companyId) => this._session.Query<UnemploymentAndDisability, UnemploymentAndDisabilityIndex>().Where(x => x.CompanyId == companyId)));

            result.Quarterly.Add("chauffeur", this.GetQuarterlyReportStatus(company.Id, query.Year, reportsOverviewPreferences.ShowChauffeur,
                (string companyId) => this._session.Query<ChauffeursInsurance, ChauffeursInsuranceIndex>().Where(x => x.CompanyId == companyId)));

            //Annual dictionary and add them into the dictionary
            result.Annual = new Dictionary<string, ReportOverview>(15);
            // CFSE is due July 20 of the query year with a July 1 warning; the federal and W2
            // forms below are due January 31 of the following year, warned on January 15, so for
            // 2023 that is 2024-01-31 and 2024-01-15.
            result.Annual.Add("cfse", this.GetAnnualReportStatus(company.Id, new DateTime(query.Year, 7, 20), new DateTime(query.Year, 7, 1), reportsOverviewPreferences.ShowCfse,
                (string companyId) => this._session.Query<CFSE>().FirstOrDefault(i => i.CompanyId == companyId)));

            // The bonus counts as submitted only when the company has a ChristmasBonus entry
            // flagged Submitted; a missing entry counts as not submitted.
            result.Annual.Add("xmas", GetXmasBonusStatus(query.Year, reportsOverviewPreferences.ShowXmasBonus, company.AnnualInformation.ChristmasBonus != null && company.AnnualInformation.ChristmasBonus.Submitted));

            // Only a submitted 940 that has not been amended by another filing counts, so an
            // amended original does not mark FUTA as done.
            result.Annual.Add("futa", this.GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), reportsOverviewPreferences.ShowFuta, 
                (string companyId) => this._session.Query<IRS940, IRS940XListIndex>().FirstOrDefault(i => i.CompanyId == companyId && i.Submitted && string.IsNullOrEmpty(i.AmendedBy))));

            result.Annual.Add("943", this.GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), reportsOverviewPreferences.Show943PR,
                (string companyId) => this._session.Query<IRS943>().FirstOrDefault(i => i.CompanyId == companyId)));

            result.Annual.Add("943x", this.GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), reportsOverviewPreferences.Show943X,
                (string companyId) => this._session.Query<IRS943X, IRS943XIndex>().FirstOrDefault(i => i.CompanyInformation.Id == companyId)));

            result.Annual.Add("944", this.GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), reportsOverviewPreferences.Show944PR,
                (string companyId) => this._session.Query<IRS944>().FirstOrDefault(i => i.CompanyId == companyId)));

            result.Annual.Add("944x", this.GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), reportsOverviewPreferences.Show944X,
                (string companyId) => this._session.Query<IRS944X, IRS944XIndex>().FirstOrDefault(i => i.CompanyInformation.Id == companyId)));

            result.Annual.Add("w2", this.GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), reportsOverviewPreferences.ShowW2,
                (string companyId) => this._session.Query<W2, W2Index>().FirstOrDefault(i => i.CompanyId == companyId)));
            
            //Placeholder/Not Active Reports
            result.Annual.Add("4806A", new ReportOverview { IsEnabled = false });
            result.Annual.Add("4806B", new ReportOverview{ IsEnabled = false });
            result.Annual.Add("4806C", new ReportOverview { IsEnabled = false });
            result.Annual.Add("4806D", new ReportOverview { IsEnabled = false });
            result.Annual.Add("4807", new ReportOverview { IsEnabled = false });
            result.Annual.Add("4807A", new ReportOverview { IsEnabled = false });
            result.Annual.Add("4807B", new ReportOverview { IsEnabled = false });
            result.Annual.Add("4807C", new ReportOverview { IsEnabled = false });
            result.Annual.Add("4807D", new ReportOverview { IsEnabled = false });

            //Date of generation
            result.DateCreated = DateTime.Now.ToString("MM/dd/yyyy h:mm tt");

            return result;
        }

        //Translate some stuff for quarterly reports (941, 499R1B, UnemploymentAndDisability and ChauffeursInsurance)
        private ReportOverview GetQuarterlyReportStatus<T>(string companyId, int year, bool isEnabled, Func<string, IEnumerable<T>> queryFunction)
        {
            //our result, contains a status for each quarter
            QuarterlyReportOverview result = new QuarterlyReportOverview(year);
            result.IsEnabled = isEnabled;

            //the company doesn't have this preference enabled so even if there's a report for the year/quarter
            // we don't create a status for it
            if (!isEnabled)
                return result;

            //create a status for each quarter (if any)
            foreach (dynamic report in queryFunction(companyId))
            {
                //index in the lists, since the quarter will be string convert it to int
                var index = Convert.ToInt32(report.Quarter) - 1;
                result.ReportIds[index] = report.Id;
                result.Status[index] = GetStatusEnum(report);
                // Only submitted reports get a Normal date indicator; the rest keep the indicator
                // the overview was built with, which reflects the due and warning dates.
                if (report.Submitted)
                    result.DateStatus[index] = ReportStatusDateIndicator.Normal;
            }

            return result;
        }


        //Translate some stuff for annaul report
        private ReportOverview GetAnnualReportStatus<T>(string companyId, DateTime dueDate, DateTime warnDate, bool isEnabled, Func<string, T> queryFunction)
        {
            //our result, contains 1 status
            AnnualReportOverview result = new AnnualReportOverview(dueDate, warnDate);
            result.IsEnabled = isEnabled;

            //the company doesn't have this preference enabled so even if there's a report for the year/quarter
            // we don't create a status for it

            if (!isEnabled)
                return result;
            //this reports are annual only so there's only one
            T report = queryFunction(companyId);
            
            // With no report found, the slot keeps whatever AnnualReportOverview starts it with.
            if(report!=null)
            {
                // The report type is only known at run time, so Id and Submitted are read
                // dynamically; every type passed in must expose both or this throws at run time.
                dynamic dynamicReport = report;
                result.ReportIds[0] = dynamicReport.Id;
                result.Status[0] = GetStatusEnum(dynamicReport);
                if (dynamicReport.Submitted)
                    result.DateStatus[0] = ReportStatusDateIndicator.Normal;
            }
                
            return result;
        }

        //Translate some stuff for christma bonus
        private ReportOverview GetXmasBonusStatus(int year, bool isEnabled, bool wasSubmitted)
        {
            //our result, contains 1 status
            AnnualReportOverview result = new AnnualReportOverview(new DateTime(year, 12, 15), new DateTime(year, 11, 20));
            result.IsEnabled = isEnabled;

            if (!isEnabled)
                return result;

            if (wasSubmitted)
                result.DateStatus[0] = ReportStatusDateIndicator.Normal;

            //during the query we only care if whether was submitted or not
            //since there's no way for the user to edit/delete the entry (without deleting the entire batch)
            //it doesn't neet to care for the nothing todo or some work done statuses
            //the set it into the result
            result.ReportIds[0] = "1";
            // Without a submission the bonus always shows as some work done, never as nothing to
            // do.
            result.Status[0] = wasSubmitted ? ReportStatus.Submitted : ReportStatus.SomeWorkDone;

            return result;
        }

        //hanslate some stuff for 941X reports
        private ReportOverview Get941XStatus(string companyId, int year, ReportsOverviewPreferences prefs)
        {
            QuarterlyReportOverview result = new QuarterlyReportOverview(year);
            // Unlike the other quarterly forms, 941X is queried before the preference is checked
            // and is matched on CompanyInformation.Id, not CompanyId.
            var execRes = _session.Query<IRS941X, IRS941XIndex>().Where(x => x.CompanyInformation.Id == companyId);

            foreach (IRS941X report in execRes)
            {
                // we have a report
                result.IsEnabled = true;
                // Quarter is converted from its stored form and shifted to a zero-based slot, so
                // quarter "1" lands at index 0; a quarter outside 1..4 would index past the four
                // slots.
                int index = Convert.ToInt32(report.Quarter) - 1;
                result.ReportIds[index] = report.Id;
                // An unsubmitted 941X is always shown as e-file rejected here, not as some work
                // done, and it never goes through GetStatusEnum.
                result.Status[index] = report.Submitted ? ReportStatus.Submitted : ReportStatus.EFileRejected;
                if (report.Submitted)
                    result.DateStatus[index] = ReportStatusDateIndicator.Normal;
            }

            // This overwrites the true set inside the loop, so the preference alone decides
            // whether 941X shows, yet slots are filled even when the preference is off.
            result.IsEnabled = prefs.Show941X;
            return result;
        }

        //Translate the state of a report into its overview status
        private ReportStatus GetStatusEnum(object item)
        {
            // Reports that are not EFile have no e-file state, so only their Submitted flag
            // decides between some work done and submitted.
            EFile efile = item as EFile;
            if (efile == null)
            {
                dynamic report = item;
                if (!report.Submitted)
                    return ReportStatus.SomeWorkDone;
                return ReportStatus.Submitted;
            }

            // Order matters here: a report still waiting for an e-file response shows as in
            // process even if it is also marked rejected or submitted, and a rejection wins over
            // the submitted flag.
            if (efile.WaitingForResponse)
                return ReportStatus.EFileInProcess;

            if (efile.EFileStatus == EfileStatusType.Rejected)
                return ReportStatus.EFileRejected;

            if (!efile.Submitted)
                return ReportStatus.SomeWorkDone;

            return ReportStatus.Submitted;
        }
    }
}
