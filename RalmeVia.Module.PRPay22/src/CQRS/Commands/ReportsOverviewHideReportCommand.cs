/*
 * Hides one report from a company's reports overview by clearing the matching Show flag in its
 * preferences, then saving the company. The report key chosen by the caller decides which flag is
 * cleared. A key outside the listed cases clears nothing, but the company is still stored and
 * saved.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class ReportsOverviewHideReportCommand : ICommand
    {
        public string CompanyId { get; set; }
        public string ReportKey { get; set; }
    }

    public class ReportsOverviewHideReportCommandHandler : CommandHandler<ReportsOverviewHideReportCommand>
    {
        readonly IDocumentSession _session;

        public ReportsOverviewHideReportCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(ReportsOverviewHideReportCommand command)
        {
            // The company is loaded with CompanyId exactly as given, with no GetStringId step,
            // unlike the other handlers in this module.
            var company = _session.Load<Company>(command.CompanyId);

            // Keys must match exactly and case-sensitively. For example, "941x" clears Show941X
            // while "941X" matches no case, and "499" clears Show499R1B.
            switch (command.ReportKey)
            {
                case "941":
                    company.Preferences.ReportsOverview.Show941PR = false;
                    break;
                case "941x":
                    company.Preferences.ReportsOverview.Show941X = false;
                    break;
                case "499":
                    company.Preferences.ReportsOverview.Show499R1B = false;
                    break;
                case "unemployment":
                    company.Preferences.ReportsOverview.ShowUnemployment = false;
                    break;
                case "chauffeur":
                    company.Preferences.ReportsOverview.ShowChauffeur = false;
                    break;
                case "cfse":
                    company.Preferences.ReportsOverview.ShowCfse = false;
                    break;
                case "futa":
                    company.Preferences.ReportsOverview.ShowFuta = false;
                    break;
                case "943":
                    company.Preferences.ReportsOverview.Show943PR = false;
                    break;
                case "943x":
                    company.Preferences.ReportsOverview.Show943X = false;
                    break;
                case "944":
                    company.Preferences.ReportsOverview.Show944PR = false;
                    break;
                case "944x":
                    company.Preferences.ReportsOverview.Show944X = false;
                    break;
                case "xmas":
                    company.Preferences.ReportsOverview.ShowXmasBonus = false;
                    break;
                case "w2":
                    company.Preferences.ReportsOverview.ShowW2 = false;
                    break;
            }

            // Store re-registers the loaded company, and SaveChanges writes the cleared flag, or
            // nothing changed when the key matched no case.
            _session.Store(company);
            _session.SaveChanges();
        }
    }
}
