/*
 * Serves the company HTTP endpoints under a configured base route by binding query strings and
 * request bodies into models, dispatching queries, commands and sagas on the Bus, and mapping
 * entities back to edit models for JSON replies. Most single-company routes take the company from
 * the companyId query parameter, load it with CompanyQuery, change it in memory and persist it by
 * sending CompanySaveCommand. The injected RavenDB session is used only for its document store,
 * which is handed to the sagas that create or delete companies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Security;
using Nancy.ErrorHandling;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Utils;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
  public class CompanyModule : NancyModule
  {
    /// <summary>
    /// Runs the search saga with the client's paging model and wraps one page of mapped companies,
    /// putting the total match count in Extra and echoing the requested page size and status so the
    /// client can work out paging from the reply alone.
    /// </summary>
    SuccessResponse<CompanyEditModel, int> SearchCompanies(PagingModel model)
    {
      var result = Bus.Execute<CompanySearchSagaResult>(
        new CompanySearchSaga { PagingModel = model });

      return new SuccessResponse<CompanyEditModel, int>
      {
        Exist = true, 
        Collection = this.Map<IList<CompanyEditModel>>(result.Companies), 
        Extra = result.Total, 
        PageSize = model.pageSize, 
        Status = model.status
      };
    }

    public CompanyModule(IDocumentSession session)
      : base(RoutesConfig.Instance.ApiCompany)
    {
      // Listing is a PUT because the paging model is read from the body; Negotiate renders the
      // "index" view or serializes the model, depending on what the client accepts.
      Put["/getList"] = _ =>
      {
        var model = SearchCompanies(this.Bind<PagingModel>());
        return Negotiate.WithView("index").WithModel(model);
      };

      Get["/"] = _ =>
      {
        var companyId = (string)Request.Query["companyId"];
        // With no companyId the route returns a blank CompanyNewModel with 200, serving as an
        // empty form for creating a company.
        if (string.IsNullOrWhiteSpace(companyId))
        {
          return Response.AsJson(new CompanyNewModel(), HttpStatusCode.OK);
        }

        var company = Bus.Query<Data.Entities.Company>(new CompanyQuery {CompanyId = companyId});
        if (company != null)
        {
          return Response.AsJson(this.Map<CompanyEditModel>(company), HttpStatusCode.OK);
        }

        // An unknown id answers 400 rather than 404, with the error text in the body.
        return Response.AsJson(new ErrorResponse { Error = "Company Not Found" }, HttpStatusCode.BadRequest);
      };

      // Get by EIN
      Get["/EIN/{ein}"] = o =>
      {
        var ein = (string)((dynamic)o).ein;
        var company = Bus.Query<Data.Entities.Company>(new CompanyByEinQuery { Ein = ein });

        // Both branches answer 200; presence of a company with that EIN is reported only through
        // the Exist flag, with Data null when absent.
        if (company != null)
          return Response.AsJson(new SuccessResponse { Exist = true, Data = this.Map<CompanyEditModel>(company) }, HttpStatusCode.OK);
        else
          return Response.AsJson(new SuccessResponse { Exist = false, Data = null }, HttpStatusCode.OK);
      };

      // Add New company
      Post["/"] = _ =>
      {
        try
        {

          var model = this.Bind<CompanyNewModel>();

          var appSettings = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
          // When application settings hold payroll preferences they are copied into the new
          // company, replacing any Preferences bound from the body; without them the bound value
          // is kept.
          if (appSettings.Payroll != null)
          {
            model.Preferences = new CompanyPreferencesModel
            {
              Payroll = this.Map<CompanyPayrollModel>(appSettings.Payroll.Preferences)
            };
          }
          var entity = this.Map<Data.Entities.Company>(model);
          Bus.Send(new CompanySaveCommand { Company = entity });
          // Blocks until the document store's indexes are no longer stale, so index-backed queries
          // made right after creation can see the new company.
          Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = session.Advanced.DocumentStore });

          return Response.AsJson(this.Map<CompanyEditModel>(entity), HttpStatusCode.OK);
        }
        catch (Exception e)
        {
          // Any failure during binding, lookup, mapping or saving is returned as 400 carrying the
          // exception message.
          return Response.AsJson(new ErrorResponse { Error = "Error", Exception = e.Message }, HttpStatusCode.BadRequest);
        }
      };

      // Update a company
      Put["/"] = _ =>
      {
        try
        {
          var companyId = (string)Request.Query["companyId"];

          var model = this.Bind<CompanyEditModel>();

          // The companyId in the query must equal the Id in the body; for example
          // ?companyId=companies/1 with a body Id of companies/2 throws here and ends as a 400 via
          // the catch.
          if (companyId != model.Id)
            throw new Exception("Company Not Found");

          var entity = Bus.Query<Data.Entities.Company>(new CompanyQuery { CompanyId = model.Id });
          // The edit model is mapped onto the loaded entity and the result replaces it, so the
          // saved entity is the one returned by the mapper.
          entity = this.Map<CompanyEditModel, Data.Entities.Company>(model, entity);
          Bus.Send(new CompanySaveCommand { Company = entity });

          return Response.AsJson(this.Map<CompanyEditModel>(entity), HttpStatusCode.OK);
        }
        catch (Exception e)
        {
          return Response.AsJson(new ErrorResponse { Error = "Error", Exception = e.Message }, HttpStatusCode.BadRequest);
        }
      };

      Delete["/{id}"] = o =>
      {
        // Deleting by route id always answers 400; deletion goes through PUT /delete instead.
        return Response.BadRequestAsJson(null);
      };

      Put["/activate"] = _ =>
      {
        var companyId = (string)Request.Query["companyId"];
        var entity = Bus.Query<Data.Entities.Company>(new CompanyQuery { CompanyId = companyId });

        // Only an existing inactive company is switched; a repeat call on an already active
        // company, or an unknown id, gets 400.
        if (entity != null && entity.IsInactive)
        {
          entity.IsInactive = false;
          Bus.Send(new CompanySaveCommand { Company = entity });

          return Response.AsJson(this.Map<CompanyEditModel>(entity), HttpStatusCode.OK);
        }
        else
        {
          return Response.AsJson(
            new ErrorResponse { Error = "Company do not exist or is already Active.", Exception = null },
            HttpStatusCode.BadRequest);
        }
      };

      Put["/activateCompanies"] = _ =>
      {
        // Each id is handled on its own: unknown or already active companies are skipped without
        // error, and the reply echoes the submitted list rather than reporting which ones changed.
        var companyIds = this.Bind<List<ChangeActiveModel>>();
        foreach (var item in companyIds)
        {
          var entity = Bus.Query<Data.Entities.Company>(new CompanyQuery { CompanyId = item.Id });
          if (entity != null && entity.IsInactive)
          {
            entity.IsInactive = false;
            Bus.Send(new CompanySaveCommand { Company = entity });
          }
        }

        return Response.AsJson(
          this.Map<List<ChangeActiveModel>>(companyIds),
          HttpStatusCode.OK);
      };

      Put["/inactivate"] = _ =>
      {
        var companyId = (string)Request.Query["companyId"];
        var entity = Bus.Query<Data.Entities.Company>(new CompanyQuery { CompanyId = companyId });

        if (entity != null && !entity.IsInactive)
        {
          entity.IsInactive = true;

          Bus.Send(new CompanySaveCommand { Company = entity });
          return Response.AsJson(this.Map<CompanyEditModel>(entity), HttpStatusCode.OK);
        }
        else
        {
          return Response.AsJson(
            new ErrorResponse { Error = "Company do not exist or is already Inactive.", Exception = null },
            HttpStatusCode.BadRequest);
        }
      };

      Put["/inactivateCompanies"] = _ =>
      {
        // Mirrors the bulk activation, skipping unknown or already inactive companies and echoing
        // the input list.
        var companyIds = this.Bind<List<ChangeActiveModel>>();
        foreach (var item in companyIds)
        {
          var entity = Bus.Query<Data.Entities.Company>(new CompanyQuery { CompanyId = item.Id });
          if (entity != null && !entity.IsInactive)
          {
            entity.IsInactive = true;
            Bus.Send(new CompanySaveCommand { Company = entity });
          }
        }

        return Response.AsJson(
          this.Map<List<ChangeActiveModel>>(companyIds),
          HttpStatusCode.OK);
      };

      Put["/delete"] = _ =>
      {
        var companyId = (string)Request.Query["companyId"];
        // The saga receives the document store along with the id; the route answers 202 Accepted
        // without inspecting any result.
        Bus.Execute(new CompanyDeleteSaga
        {
          CompanyId = companyId,
          DocumentStore = session.Advanced.DocumentStore
        });

        return HttpStatusCode.Accepted;
      };
      
      Post["/contact"] = _ =>
      {
        var companyId = (string) Request.Query["companyId"];
        var entity = Bus.Query<Data.Entities.Company>(new CompanyQuery {CompanyId = companyId});
        if (entity == null)
        {
          // A missing company is reported in the body while the status stays 200.
          return Response.AsJson(
              new ErrorResponse {Error = "Company doesn't exist."},
              HttpStatusCode.OK);
        }

        var contact = this.Bind<CompanyContact>();

        // A contact posted without an Id is new and gets a fresh GUID; one posted with an existing
        // Id replaces that contact.
        if (string.IsNullOrEmpty(contact.Id))
          contact.Id = System.Guid.NewGuid().ToString();

        // Replacement works by removing the stored contact with the same Id and re-adding the
        // posted one at the end, so an edited contact moves to the last position.
        var deleteContact = entity.Contacts.FirstOrDefault(x => x.Id == contact.Id);

        if (deleteContact != null)
        {
          entity.Contacts.Remove(deleteContact);
        }

        // Clearing the flag on every remaining contact before adding leaves the posted contact as
        // the only default; the authorized signer flag below is handled the same way.
        if (contact.IsDefaultContact)
        {
          foreach (var item in entity.Contacts)
            item.IsDefaultContact = false;
        }
        
        if (contact.IsIRSAuthorizedSigner)
        {
          foreach (var item in entity.Contacts)
            item.IsIRSAuthorizedSigner = false;
        }
        
        entity.Contacts.Add(contact);
        Bus.Send(new CompanySaveCommand { Company = entity });
        return Response.AsJson(
                contact,
                HttpStatusCode.OK);
      };

      Post["/quarterlock/{quarter}"] = o =>
      {
        var companyId = (string) Request.Query["companyId"];
        int quarter = Convert.ToInt32(o.quarter.ToString());
        // The lock saga runs only when the eligibility query returns true; otherwise the reply is
        // 400 with a UI message key for the client to translate.
        if (Bus.Query<bool>(new CompanyQuarterLockEligibleQuery {CompanyId = companyId, Quarter = quarter}))
        {
          Bus.Execute(new CompanyLockQuarterSaga
          {
            CompanyId = companyId,
            Quarter = quarter
          });

          return HttpStatusCode.OK;
        }

        return Response.BadRequestAsJson("UI_Global_Message_QuarterNotEligibleForLock");
      };

      Post["/quarterunlock/{quarter}"] = o =>
      {
        var companyId = (string)Request.Query["companyId"];
        int quarter = Convert.ToInt32(o.quarter.ToString());

        var model = this.Bind<QuarterUnlockModel>();

        // Unlocking requires a non-blank reason in the body, which is passed on to the saga.
        if (string.IsNullOrWhiteSpace(model.Reason))
        {
          return Response.BadRequestAsJson("UI_Global_Message_QuarterUnlockMissingReason");
        }

        Bus.Execute(new CompanyUnlockQuarterSaga
        {
          Quarter = quarter,
          CompanyId = companyId,
          Reason = model.Reason
        });

        return HttpStatusCode.OK;
      };


      Post["/pinregistration"] = _ =>
      {
        // The saga is assembled from the bound PIN model, the current module config and the
        // query's companyId before it is executed.
        var saga = new Irs94XPinRegistrationEfileSaga();
        saga.Model = this.Bind<PinRegistrationModel>();
        saga.Config = ModuleConfig.GetModuleConfigCurrent();
        saga.CompanyId = (string)Request.Query["companyId"];

        var registerResult = Bus.Execute<EFileSubmitModel>(saga);
        // A submission result flagged as an error becomes a 400 carrying its message; otherwise
        // only 200 is returned.
        if (registerResult.Error)
        {
          return Response.BadRequestAsJson(registerResult.ErrorMessage);
        }
        
        return HttpStatusCode.OK;
      };
    }    
  }
}
