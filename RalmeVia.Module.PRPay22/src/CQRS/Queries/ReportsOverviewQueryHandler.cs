/*
 * Builds one company's yearly overview of payroll tax report statuses. Handle loads the company
 * and its overview preferences, then fills a quarterly and an annual dictionary keyed by report
 * name. Each entry comes from a helper that runs a RavenDB query passed in as a delegate and
 * copies the report's Id and its status from GetStatusEnum. The helper sets the date indicator to
 * Normal once a report is submitted. Entries turned off in the preferences are returned before any
 * query runs, except 941x, which is always queried. All queries share the single injected session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.Reports;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
	public class ReportsOverviewQueryHandler : QueryHandler<ReportsOverviewQuery, ReportsOverviewModel>
	{
		private readonly IDocumentSession _session;

		public ReportsOverviewQueryHandler(IDocumentSession session)
		{
			// Handle sends many requests through this one session: the company load plus up to a
			// dozen report queries. Raising the cap keeps RavenDB's per-session request limit from
			// throwing partway through.
			session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;

			_session = session;
		}

		public override ReportsOverviewModel Handle(ReportsOverviewQuery query)
		{
			var viewModel = new ReportsOverviewModel();

			var company = _session.Load<Company>(query.CompanyId);

			// A company with no saved overview preferences falls back to a default preferences
			// object instead of failing on null.
			var prefs = company.Preferences.ReportsOverview ?? new ReportsOverviewPreferences();

			// Keys must be unique, because Dictionary.Add throws on a duplicate key. The number
			// passed in is only a capacity hint.
			viewModel.Quarterly = new Dictionary<string, ReportOverview>(5);
			viewModel.Quarterly.Add("941", GetQuarterlyReportStatus(company.Id, query.Year, prefs.Show941PR,
				companyId => _session.Query<IRS941, IRS941Index>().Where(x => x.CompanyId == companyId)));
			// 941x does not use the generic helper. Its index matches on CompanyInformation.Id,
			// and its status ignores e-file state.
			viewModel.Quarterly.Add("941x", Get941XStatus(company.Id, query.Year, prefs));
			viewModel.Quarterly.Add("499", GetQuarterlyReportStatus(company.Id, query.Year, prefs.Show499R1B,
				companyId => _session.Query<Hacienda499R1B, Hacienda499R1BIndex>().Where(x => x.CompanyId == companyId)));
			viewModel.Quarterly.Add("unemployment", GetQuarterlyReportStatus(company.Id, query.Year, prefs.ShowUnemployment,
				companyId => _session.Query<UnemploymentAndDisability, UnemploymentAndDisabilityIndex>().Where(x => x.CompanyId == companyId)));
			viewModel.Quarterly.Add("chauffeur", GetQuarterlyReportStatus(company.Id, query.Year, prefs.ShowChauffeur,
				companyId => _session.Query<ChauffeursInsurance, ChauffeursInsuranceIndex>().Where(x => x.CompanyId == companyId)));

			viewModel.Annual = new Dictionary<string, ReportOverview>(15);
			// CFSE is due July 20 of the query year, with the warning from July 1. The reports
			// below are due January 31 of the next year, warned from January 15. For Year Y, 944's
			// due date is January 31 of Y+1.
			viewModel.Annual.Add("cfse", GetAnnualReportStatus(company.Id, new DateTime(query.Year, 7, 20), new DateTime(query.Year, 7, 1), prefs.ShowCfse,
				companyId => _session.Query<CFSE>().FirstOrDefault(i => i.CompanyId == companyId && i.Year == query.Year)));
			viewModel.Annual.Add("xmas", GetXmasBonusStatus(query.Year, prefs.ShowXmasBonus,
				company.AnnualInformation.ChristmasBonus != null && company.AnnualInformation.ChristmasBonus.Submitted));
			// Only a submitted 940 that has not been amended is matched. A draft or an amended
			// return produces an enabled entry with no report.
			viewModel.Annual.Add("futa", GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), prefs.ShowFuta,
				companyId => _session.Query<IRS940, IRS940XListIndex>().FirstOrDefault(i => i.CompanyId == companyId && i.Year == query.Year && i.Submitted && String.IsNullOrEmpty(i.AmendedBy))));
			viewModel.Annual.Add("943", GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), prefs.Show943PR,
				companyId => _session.Query<IRS943>().FirstOrDefault(i => i.CompanyId == companyId && i.Year == query.Year)));
			viewModel.Annual.Add("943x", GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), prefs.Show943X,
				companyId => _session.Query<IRS943X, IRS943XIndex>().FirstOrDefault(i => i.CompanyInformation.Id == companyId && i.Year == query.Year)));
			viewModel.Annual.Add("944", GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), prefs.Show944PR,
				companyId => _session.Query<IRS944>().FirstOrDefault(i => i.CompanyId == companyId && i.Year == query.Year)));
			viewModel.Annual.Add("944x", GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), prefs.Show944X,
				companyId => _session.Query<IRS944X, IRS944XIndex>().FirstOrDefault(i => i.CompanyInformation.Id == companyId && i.Year == query.Year)));
			viewModel.Annual.Add("w2", GetAnnualReportStatus(company.Id, new DateTime(query.Year + 1, 1, 31), new DateTime(query.Year + 1, 1, 15), prefs.ShowW2,
				companyId => _session.Query<W2, W2Index>().FirstOrDefault(i => i.CompanyId == companyId)));
			// The 4806 and 4807 entries are always disabled. They never query anything and ignore
			// the preferences.
			viewModel.Annual.Add("4806A", new ReportOverview() { IsEnabled = false });
			viewModel.Annual.Add("4806B", new ReportOverview() { IsEnabled = false });
			viewModel.Annual.Add("4806C", new ReportOverview() { IsEnabled = false });
			viewModel.Annual.Add("4806D", new ReportOverview() { IsEnabled = false });
			viewModel.Annual.Add("4807", new ReportOverview() { IsEnabled = false });
			viewModel.Annual.Add("4807A", new ReportOverview() { IsEnabled = false });
			viewModel.Annual.Add("4807B", new ReportOverview() { IsEnabled = false });
			viewModel.Annual.Add("4807C", new ReportOverview() { IsEnabled = false });
			viewModel.Annual.Add("4807D", new ReportOverview() { IsEnabled = false });

			// The timestamp uses the server's local clock and is stored as text: month/day/year,
			// then 12-hour time with AM or PM.
			viewModel.DateCreated = DateTime.Now.ToString("MM/dd/yyyy h:mm tt");

			return viewModel;
		}

		/// <summary>
		/// The delegate returns every report for the company, and the year is filtered in memory.
		/// Items are read through dynamic, so T must expose Year, Quarter, Id and Submitted by
		/// name. A missing member fails at runtime, not at compile time.
		/// </summary>
		private ReportOverview GetQuarterlyReportStatus<T>(string companyId, int year, Boolean isEnabled, Func<string, IEnumerable<T>> queryFunction)
		{
			var reportOverview = new QuarterlyReportOverview(year);

			reportOverview.IsEnabled = isEnabled;

			if (!isEnabled)
			{
				return reportOverview;
			}

			// Each report fills the slot for its quarter, so Quarter must be 1 to 4: quarter 3
			// writes index 2, and anything outside that range throws. Two reports for the same
			// quarter leave the last one enumerated. Reports of other years are passed over.
			foreach (dynamic item in queryFunction(companyId))
			{
				if (item.Year != year)
					continue;

				var quarterIndex = Convert.ToInt32(item.Quarter) - 1;

				reportOverview.ReportIds[quarterIndex] = item.Id;
				reportOverview.Status[quarterIndex] = GetStatusEnum(item);

				// Unsubmitted reports keep whatever date indicator the QuarterlyReportOverview
				// constructor set.
				if (item.Submitted)
				{
					reportOverview.DateStatus[quarterIndex] = ReportStatusDateIndicator.Normal;
				}
			}

			return reportOverview;
		}

		/// <summary>
		/// The delegate returns a single report or null, as with FirstOrDefault. On null, slot 0
		/// keeps its constructed values, so the entry shows as enabled with no report.
		/// </summary>
		private ReportOverview GetAnnualReportStatus<T>(string companyId, DateTime dueDate, DateTime warnDate, Boolean isEnabled, Func<string, T> queryFunction)
		{
			var reportOverview = new AnnualReportOverview(dueDate, warnDate);

			reportOverview.IsEnabled = isEnabled;

			if (!isEnabled)
			{
				return reportOverview;
			}

			var item = queryFunction(companyId);

			if (item != null)
			{
				dynamic report = item;

				reportOverview.ReportIds[0] = report.Id;
				reportOverview.Status[0] = GetStatusEnum(report);

				if (report.Submitted)
				{
					reportOverview.DateStatus[0] = ReportStatusDateIndicator.Normal;
				}
			}

			return reportOverview;
		}

		/// <summary>
		/// The Christmas bonus has no report document, so its state comes only from the company's
		/// annual information flag. It is due December 15 of the same year and warned from November
		/// 20. Whenever enabled, ReportIds[0] is set to "1", and the status is Void unless the
		/// bonus was submitted.
		/// </summary>
		private ReportOverview GetXmasBonusStatus(int year, Boolean isEnabled, bool wasSubmitted)
		{
			var reportOverview = new AnnualReportOverview(new DateTime(year, 12, 15), new DateTime(year, 11, 20));

			reportOverview.IsEnabled = isEnabled;

			if (!isEnabled)
			{
				return reportOverview;
			}

			if (wasSubmitted)
			{
				reportOverview.DateStatus[0] = ReportStatusDateIndicator.Normal;
			}

			reportOverview.ReportIds[0] = "1";
			reportOverview.Status[0] = wasSubmitted ? ReportStatus.Submitted : ReportStatus.Void;

			return reportOverview;
		}

		/// <summary>
		/// The query runs whatever the preference says. The final IsEnabled always comes from
		/// prefs.Show941X, which overrides the value set inside the loop.
		/// </summary>
		private ReportOverview Get941XStatus(string companyId, int year, ReportsOverviewPreferences prefs)
		{
			var reportOverview = new QuarterlyReportOverview(year);

			foreach (var item in _session.Query<IRS941X, IRS941XIndex>().Where(x => x.CompanyInformation.Id == companyId))
			{
				if (item.Year != year)
					continue;

				reportOverview.IsEnabled = true;

				var quarterIndex = Convert.ToInt32(item.Quarter) - 1;

				reportOverview.ReportIds[quarterIndex] = item.Id;
				// Only two outcomes exist here. E-file waiting or rejected states are not checked,
				// unlike GetStatusEnum.
				reportOverview.Status[quarterIndex] = item.Submitted ? ReportStatus.Submitted : ReportStatus.SomeWorkDone;

				if (item.Submitted)
				{
					reportOverview.DateStatus[quarterIndex] = ReportStatusDateIndicator.Normal;
				}
			}

			reportOverview.IsEnabled = prefs.Show941X;

			return reportOverview;
		}

		/// <summary>
		/// Items that are not EFile are judged only by their Submitted flag. For an EFile, the
		/// checks run in order: waiting beats rejected, rejected beats unsubmitted. So an item both
		/// waiting and rejected reports EFileInProcess, and a rejected, unsubmitted one reports
		/// EFileRejected.
		/// </summary>
		private ReportStatus GetStatusEnum(dynamic item)
		{
			var list = item as EFile;
			if (list == null)
			{
				if (!item.Submitted)
					return ReportStatus.SomeWorkDone;
				else
					return ReportStatus.Submitted;
			}
			else
			{
				var efile = list as EFile;

				if (efile.WaitingForResponse)
				{
					return ReportStatus.EFileInProcess;
				}
				if (efile.EFileStatus == BrataLorServer.Models.V1.Enums.EfileStatusType.Rejected)
				{
					return ReportStatus.EFileRejected;
				}
				if (!efile.Submitted)
				{
					return ReportStatus.SomeWorkDone;
				}
				return ReportStatus.Submitted;

			}


		}
	}
}
