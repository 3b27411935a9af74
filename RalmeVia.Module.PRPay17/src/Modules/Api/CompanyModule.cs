/*
 * Serves the company API under the route base taken from RoutesConfig.ApiCompany. Most handlers
 * read companyId from the query string or bind the request body, load the Company through a Bus
 * query, change it and persist it by sending CompanySaveCommand. Search, delete, quarter lock and
 * unlock, and IRS PIN registration run as sagas through Bus.Execute. The injected IDocumentSession
 * is used only to hand its DocumentStore to the index-wait and delete sagas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using simplyCQRS;
using RalmeVia.Module.PRPay17.Models.Infrastructure;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class CompanyModule : NancyModule
    {
        /// <summary>
        /// Runs the search saga with the client's paging model and maps the found companies to edit
        /// models. The total match count goes in Extra so the client can work out the page count,
        /// and pageSize and status are echoed back from the request. Exist is set to true even when
        /// the search finds nothing.
        /// </summary>
        private SuccessResponse<CompanyEditModel, int> SearchCompanies(PagingModel model)
        {
            var result = Bus.Execute<CompanySearchSagaResult>(new CompanySearchSaga
            {
                PagingModel = model
            });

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
            Put["/getList"] = _ =>
            {
                var companyModel = SearchCompanies(this.Bind<PagingModel>());

                // Negotiate pairs the "index" view with the model, so the reply is either the
                // rendered view or the serialized model, depending on what the request accepts.
                return Negotiate
                    .WithView("index")
                    .WithModel(companyModel);
            };
            Get["/"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];

                // A missing or blank companyId is not an error: the client receives an empty
                // CompanyNewModel with 200 to use as the blank form for a new company.
                if (string.IsNullOrWhiteSpace(companyId))
                {
                    // Render template for new company
                    return Response.AsJson(new CompanyNewModel(), HttpStatusCode.OK);
                }

                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                if (company != null)
                {
                    return Response.AsJson(this.Map<CompanyEditModel>(company), HttpStatusCode.OK);
                }

                // An unknown id returns 400 with an ErrorResponse rather than 404.
                return Response.AsJson(new ErrorResponse { Error = "Company Not Found", Exception = null }, HttpStatusCode.BadRequest);
            };
            // Both outcomes of this lookup return 200; the client tells a match from no match only
            // by the Exist flag.
            Get["/EIN/{ein}"] = o =>
            {
                string ein = o.ein;
                var company = Bus.Query<Company>(new CompanyByEinQuery { Ein = ein });
                if (company != null)
                {
                    return Response.AsJson(new SuccessResponse{ Exist = true, Data = this.Map<CompanyEditModel>(company) }, HttpStatusCode.OK);
                }

                return Response.AsJson(new SuccessResponse { Exist = false, Data = null }, HttpStatusCode.OK);
            };
            Post["/"] = _ =>
            {
                try
                {
                    var model = this.Bind<CompanyNewModel>();
                    var application = Bus.Query<Application>(new ApplicationQuery());
                    // When the application has payroll settings, the new company's Preferences are
                    // replaced with a copy mapped from them, so any preferences sent in the body
                    // are dropped. A null application result throws here and becomes the 400 from
                    // the catch.
                    if (application.Payroll != null)
                    {
                        model.Preferences = new CompanyPreferencesModel
                        {
                            Payroll = this.Map<CompanyPayrollModel>(application.Payroll.Preferences)
                        };
                    }
                    // Mapping to the entity must follow the preferences step so that the entity
                    // carries them.
                    var company = this.Map<Company>(model);
                    Bus.Send(new CompanySaveCommand { Company = company });

                    // Blocks until the store's indexes are no longer stale, so an index-based
                    // search made right after this response can include the new company.
                    Bus.Execute(new WaitForNonStaleIndexesSaga
                    {
                        DocumentStore = session.Advanced.DocumentStore
                    });

                    return Response.AsJson(this.Map<CompanyEditModel>(company), HttpStatusCode.OK);
                }
                catch (Exception ex)
                {
                    return Response.AsJson(new ErrorResponse { Error = "Error", Exception = ex.Message }, HttpStatusCode.BadRequest);
                }
            };
            Put["/"] = _ =>
            {
                try
                {
                    string companyId = (string)Request.Query["companyId"];
                    var model = this.Bind<CompanyEditModel>();

                    // The id in the query string must match the Id in the body. On a mismatch the
                    // thrown exception is caught below, and the client gets 400 with "Company Not
                    // Found" as the message.
                    if (companyId != model.Id)
                    {
                        throw new Exception("Company Not Found");
                    }

                    var company = Bus.Query<Company>(new CompanyQuery { CompanyId = model.Id });
                    // The bound edit model is mapped onto the company loaded from the store, and
                    // the mapped result is what gets saved and returned.
                    company = this.Map(model, company);

                    Bus.Send(new CompanySaveCommand { Company = company });
                    return Response.AsJson(this.Map<CompanyEditModel>(company), HttpStatusCode.OK);
                    }
                catch (Exception ex)
                {
                    return Response.AsJson(new ErrorResponse { Error = "Error", Exception = ex.Message }, HttpStatusCode.BadRequest);
                }
            };
             Delete["/{id}"] = o =>
            {
                // This route answers 400 with a null body for any id.
                return Response.BadRequestAsJson(null);
            };
            Put["/activate"] = _ => {
                string companyId = (string)Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                // Only an existing inactive company is changed. A missing company and an already
                // active one get the same 400 message.
                if (company != null && company.IsInactive)
                {
                    company.IsInactive = false;
                    Bus.Send(new CompanySaveCommand{ Company = company});
                    return Response.AsJson(this.Map<CompanyEditModel>(company), HttpStatusCode.OK);
                }
                return Response.AsJson(new ErrorResponse { Error = "Company do not exist or is already Active.", Exception = null }, HttpStatusCode.BadRequest);
            };
            Put["/activateCompanies"] = _ => {
                // Each listed id is loaded and saved on its own. Unknown or already active ids are
                // skipped without error, and the response echoes the submitted list without
                // showing which entries changed.
                var companies = this.Bind<List<ChangeActiveModel>>();
                foreach(var c in companies)
                {
                    var company = Bus.Query<Company>(new CompanyQuery { CompanyId = c.Id });
                    if (company != null && company.IsInactive)
                    {
                        company.IsInactive = false;
                        Bus.Send(new CompanySaveCommand { Company = company });
                    }
                }
                return Response.AsJson(this.Map<List<ChangeActiveModel>>(companies), HttpStatusCode.OK);
            };
            Put["/inactivate"] = _ => {
                string companyId = (string)Request.Query["companyId"];
                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                // Mirror of activate: only an existing active company is changed, and every other
                // case gets 400.
                if (company != null && !company.IsInactive)
                {
                    company.IsInactive = true;
                    Bus.Send(new CompanySaveCommand { Company = company });
                    return Response.AsJson(this.Map<CompanyEditModel>(company), HttpStatusCode.OK);
                }
                return Response.AsJson(new ErrorResponse{ Error = "Company do not exist or is already Inactive.", Exception=null }, HttpStatusCode.BadRequest);
            };
            Put["/inactivateCompanies"] = _ => {
                // Mirror of the bulk activate: unknown or already inactive ids are skipped, and
                // the submitted list is echoed back.
                var companies = this.Bind<List<ChangeActiveModel>>();
                foreach(var c in companies)
                {
                    var company = Bus.Query<Company>(new CompanyQuery { CompanyId = c.Id });
                    if (company != null && !company.IsInactive)
                    {
                        company.IsInactive = true;
                        Bus.Send(new CompanySaveCommand { Company = company });
                    }
                }

                return Response.AsJson(this.Map<List<ChangeActiveModel>>(companies), HttpStatusCode.OK);
            };
            Put["/delete"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                // The delete saga runs before the 202 is returned. No existence check is made
                // here, so any companyId reaches the saga.
                Bus.Execute(new CompanyDeleteSaga
                    {
                        CompanyId = companyId,
                        DocumentStore = session.Advanced.DocumentStore
                    });
                return HttpStatusCode.Accepted;
            };
            Post["/contact"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];

                var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
                if (company == null)
                {
                    // Unlike the other routes, an unknown company here yields an ErrorResponse
                    // with status 200, so the client must inspect the body.
                    return Response.AsJson(new ErrorResponse { Error = "Company doesn't exist." }, HttpStatusCode.OK);
                }

                var contact = this.Bind<CompanyContact>();

                // A contact without an id is treated as new and receives a fresh GUID. A contact
                // whose id is already present replaces the stored one: for example, editing the
                // first of three contacts removes it and appends the new copy, so it ends up last.
                if (string.IsNullOrEmpty(contact.Id))
                {
                    contact.Id = Guid.NewGuid().ToString();
                }
                var contactEntity = company.Contacts.FirstOrDefault(x => x.Id == contact.Id);
                if (contactEntity != null) 
                {
                    company.Contacts.Remove(contactEntity);
                }

                // Keeps at most one default contact. The old copy of an edited contact was removed
                // above, so only the other contacts are cleared before the new one is added.
                if (contact.IsDefaultContact)
                {
                    foreach (var c in company.Contacts)
                    {
                        c.IsDefaultContact = false;
                    }
                }

                // Applies the same single-holder rule to the IRS authorized signer flag.
                if (contact.IsIRSAuthorizedSigner)
                {
                    foreach (var c in company.Contacts)
                    {
                        c.IsIRSAuthorizedSigner = false;
                    }
                }
                company.Contacts.Add(contact);
                Bus.Send(new CompanySaveCommand { Company = company });
                return Response.AsJson(contact);
            };
            Post["/quarterlock/{quarter}"] = o =>
            {
                string companyId = (string)Request.Query["companyId"];
                // The route segment is turned into a string and then an int. A non-numeric value
                // throws here, and this handler has no catch.
                int quarter = Convert.ToInt32(Convert.ToString(o.quarter));

                // Locking is refused with a localization message key when the eligibility query
                // returns false, and the lock saga runs only after it passes.
                if (!Bus.Query<bool>(new CompanyQuarterLockEligibleQuery { CompanyId = companyId, Quarter = quarter }))
                {
                    return Response.BadRequestAsJson("UI_Global_Message_QuarterNotEligibleForLock");
                }

                Bus.Execute(new CompanyLockQuarterSaga { CompanyId = companyId, Quarter = quarter });

                return HttpStatusCode.OK;
            };
            Post["/quarterunlock/{quarter}"] = o => 
            {
                string companyId = (string)Request.Query["companyId"];
                int quarter = Convert.ToInt32(Convert.ToString(o.quarter));
                QuarterUnlockModel model = this.Bind<QuarterUnlockModel>();

                // An unlock needs a non-blank reason, which is passed on to the saga. This route
                // runs no eligibility query before unlocking.
                if (string.IsNullOrWhiteSpace(model.Reason))
                {
                    return Response.BadRequestAsJson("UI_Global_Message_QuarterUnlockMissingReason");
                }

                Bus.Execute(new CompanyUnlockQuarterSaga { Quarter = quarter, CompanyId = companyId, Reason = model.Reason });

                return HttpStatusCode.OK;
            };
            Post["/pinregistration"] = _ => {
                // The saga receives the bound registration data, the current module config and the
                // companyId from the query string.
                var saga = new Irs94XPinRegistrationEfileSaga()
                {
                    Model = this.Bind<PinRegistrationModel>(),
                    Config = ModuleConfig.GetModuleConfigCurrent(),
                    CompanyId = (string)Request.Query["companyId"]
                };

                var result = Bus.Execute<EFileSubmitModel>(saga);
                // An error reported by the saga becomes a 400 carrying its ErrorMessage; otherwise
                // the client gets a bare 200.
                if (result.Error)
                {
                    return Response.BadRequestAsJson(result.ErrorMessage);
                }
                return HttpStatusCode.OK;
            };
        }
    }
}
