/*
 * Serves a Nancy HTTP API for a company's reports overview: reading and saving its display
 * preferences, returning statistics for the application's year, and hiding a single report. Each
 * route reads companyId from the query string, fetches data with Bus queries and makes changes by
 * sending Bus commands.
 */
using System;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Reports;
using simplyCQRS;
using Nancy;
using Nancy.ModelBinding;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
  public class ReportsOverviewModule : NancyModule
  {
    /// <summary>
    /// Caches the application year; zero means not yet loaded.
    /// </summary>
    private int _year;
    
    /// <summary>
    /// Queries the application only while _year is zero, so later calls on the same module instance
    /// reuse the stored value.
    /// </summary>
    private int GetYear() {
      if (_year == 0) {
        _year = Convert.ToInt32(Bus.Query<Application>(new ApplicationQuery()).Year);
      }
      
      return _year;
    }
    public ReportsOverviewModule() : base(RoutesConfig.Instance.ApiReportsOverview)
    {
      // preferences
      Get["/preferences"] = _ =>
      {
        var companyId = (string)Request.Query["companyId"];
        var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
        
        if (company == null)
          return HttpStatusCode.BadRequest;

        // A company with no saved preferences gets a default object, not null.
        return Response.AsJson(company.Preferences.ReportsOverview ?? new ReportsOverviewPreferences());
      };

      Post["/preferences"] = _ =>
      {
        var companyId = (string)Request.Query["companyId"];
        var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
        
        if (company == null)
          return HttpStatusCode.BadRequest;

        var preferences = this.Bind<ReportsOverviewPreferences>();
        // The bound body replaces the whole preferences object before the company is saved.
        company.Preferences.ReportsOverview = preferences;
        
        Bus.Send(new CompanySaveCommand { Company = company });
        
        return HttpStatusCode.OK;
      };
      
      // statistics
      Get["/"] = _ =>
      {
        var companyId = (string)Request.Query["companyId"];
        var statistics = Bus.Query<ReportsOverviewModel>(new ReportsOverviewQuery { CompanyId = companyId, Year = GetYear() });
        
        var response = Response.AsJson(statistics);
      
        // The cookie is set only when the request lacks it, so a value the client already holds is
        // never overwritten; a new one lasts three years.
        if (!Request.Cookies.ContainsKey("hideDashboardExplanation")) {
          // first time, or clear cookies - ALWAYS show explanation first-time
          response.AddCookie(new Nancy.Cookies.NancyCookie("hideDashboardExplanation", "false") { Expires = DateTime.Now.AddYears(3) });
        }
        
        return response;
      };

      Post["/disable"] = _ =>
      {
        var companyId = (string)Request.Query["companyId"];
        var model = this.Bind<DisableReportKey>();
        
        // ReportKey comes from the Report field of the bound request body.
        Bus.Send(new ReportsOverviewHideReportCommand { CompanyId = companyId, ReportKey = model.Report });
  
        return HttpStatusCode.OK;
      };

    }

    /// <summary>
    /// Model-binding target for the /disable body.
    /// </summary>
    private class DisableReportKey {
      public string Report { get; set; }
    }
  }
}
