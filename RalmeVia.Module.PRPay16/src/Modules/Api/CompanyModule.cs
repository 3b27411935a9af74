/*
 * Serves the HTTP routes for company records, with the base path taken from
 * RoutesConfig.Instance.ApiCompany. Each route binds route values or the request body, then sends
 * queries, commands and sagas through Bus. Single lookups use Bus.Query. A change loads the
 * Company entity, alters it and sends a CompanySaveCommand carrying the whole entity. Deletion,
 * search, quarter locking and PIN registration run as sagas through Bus.Execute. The injected
 * session is used only to hand its DocumentStore to the index-wait and delete sagas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Module.PRPay16.Models.Infrastructure;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.CQRS.Commands;
using RalmeVia.Module.PRPay16.CQRS.Queries;
using RalmeVia.Module.PRPay16.CQRS.Sagas;
using Entities = RalmeVia.Module.PRPay16.Data.Entities;

namespace RalmeVia.Module.PRPay16.Modules.Api
{
    public class CompanyModule : NancyModule
    {
        /// <summary>
        /// Every route is registered in the constructor, so the route table and the captured
        /// session share the lifetime of the module instance.
        /// </summary>
        public CompanyModule(IDocumentSession session) : base(RoutesConfig.Instance.ApiCompany)
        {
            #region Get
            // Listing uses PUT because the paging criteria arrive in the body. Negotiate lets the
            // reply be the index view or the serialized search model, depending on what the client
            // accepts.
            this.Put["/getList"] = o =>
            {
                var model = this.Bind<PagingModel>();

                var view = this.Negotiate.WithView("index")
                    .WithModel(SearchCompanies(model));

                return view;
            };


            this.Get["/{id}"] = o =>
            {
                var id = Convert.ToInt64(o.id.ToString());
                // An id of 0 returns a blank CompanyNewModel as a template for a new company,
                // without querying the bus.
                if (id == 0)
                {
                    return this.Response.AsJson(new CompanyNewModel());
                }

                var query = new CompanyQuery();
                query.CompanyId = id;

                var result = Bus.Query<Entities.Company>(query);

                if (result != null)
                {
                    return this.Response.AsJson(this.Map<CompanyEditModel>(result));
                }
                // An unknown id is answered with 400 and an ErrorResponse, not with 404.
                return this.Response.AsJson(new ErrorResponse { Error = "Company Not Found", Exception = null }, HttpStatusCode.BadRequest);
            };

            // This route always answers 200, and the Exist flag tells whether a company matched.
            // For example, an unknown EIN gives Exist=false and Data=null.
            this.Get["/EIN/{ein}"] = o =>
            {
                string ein = (string)o.ein;

                var result = Bus.Query<Entities.Company>(new CompanyByEinQuery { Ein = ein });

                if (result != null)
                {
                    return this.Response.AsJson(new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<CompanyEditModel>(result)
                    });
                }
                return this.Response.AsJson(new SuccessResponse
                {
                    Exist = false,
                    Data = null
                });
            };

            #endregion

            #region Post Put
            this.Post["/"] = o =>
            {
                try
                {
                    var companyModel = this.Bind<CompanyNewModel>();
                    var applicationResult = Bus.Query<Entities.Application>(new ApplicationQuery());
                    // When application-wide payroll settings exist, the new company's payroll
                    // preferences are copied from them, overriding whatever the client sent in
                    // Preferences.
                    if (applicationResult.Payroll != null)
                    {
                        companyModel.Preferences = new CompanyPreferencesModel
                        {
                            Payroll =
                                this.Map<CompanyPayrollModel>(applicationResult.Payroll.Preferences)
                        };
                    }
                    var company = this.Map<Entities.Company>(companyModel);

                    var cmd = new CompanySaveCommand
                    {
                        Company = company
                    };

                    Bus.Send(cmd);

                    // The save is followed by WaitForNonStaleIndexesSaga on the session's document
                    // store, so the response is only returned after that saga finishes.
                    Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = session.Advanced.DocumentStore });

                    // The reply is mapped from the same entity instance handed to the command. It
                    // is not re-read from the store.
                    return this.Response.AsJson(this.Map<CompanyEditModel>(company));
                }
                catch (Exception ex)
                {
                    // Any exception from binding, mapping or sending ends as 400, with the
                    // exception message in the body.
                    return this.Response.AsJson(new ErrorResponse { Error = "Error", Exception = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            this.Put["/{id}"] = o =>
            {
                try
                {
                    var id = Convert.ToInt64(o.id.ToString());
                    var companyEditModel = this.Bind<CompanyEditModel>();

                    // The route id must equal the body Id. For example, PUT /5 with body Id 7
                    // throws here, and the catch below turns it into 400 "Error".
                    if (id != companyEditModel.Id)
                    {
                        throw (new Exception("Company Not Found"));
                    }
                    var entity = Bus.Query<Entities.Company>(new CompanyQuery { CompanyId = companyEditModel.Id });
                    // The stored entity is the mapping target, so the saved object starts from the
                    // loaded record rather than a fresh entity. Unlike POST, no index wait follows
                    // this save.
                    entity = this.Map(companyEditModel, entity);

                    var cmd = new CompanySaveCommand
                    {
                        Company = entity
                    };
                    Bus.Send(cmd);

                    return this.Response.AsJson(this.Map<CompanyEditModel>(entity));
                }

                catch (Exception ex)
                {
                    return this.Response.AsJson(new ErrorResponse { Error = "Error", Exception = ex.Message }, HttpStatusCode.BadRequest);
                }
            };

            #endregion

            #region Other

            // HTTP DELETE is always rejected; removal goes through PUT /{id}/delete instead.
            this.Delete["/{id}"] = o =>
            {
                return this.Response.BadRequestAsJson();
            };

            this.Put["/{id}/activate"] = o =>
            {
                var id = Convert.ToInt64(o.id.ToString());

                var entity = Bus.Query<Entities.Company>(new CompanyQuery { CompanyId = id });
                // Activation only happens for an existing, inactive company. A missing company and
                // an already active one get the same 400 message.
                if (entity != null && entity.IsInactive)
                {
                    entity.IsInactive = false;
                    var cmd = new CompanySaveCommand
                    {
                        Company = entity
                    };
                    Bus.Send(cmd);
                    return this.Response.AsJson(this.Map<CompanyEditModel>(entity));
                }

                return this.Response.AsJson(new ErrorResponse { Error = "Company do not exist or is already Active.", Exception = null }, HttpStatusCode.BadRequest);
            };

            this.Put["/activateCompanies"] = o =>
            {
                // Each listed id is loaded and saved on its own. Ids that are missing or already
                // active are skipped silently, and an empty list sends no commands.
                var companiesModel = this.Bind<List<ChangeActiveModel>>();

                foreach (var cModel in companiesModel)
                {
                    var entity = Bus.Query<Entities.Company>(new CompanyQuery { CompanyId = cModel.Id });
                    if (entity != null && entity.IsInactive)
                    {
                        entity.IsInactive = false;
                        var cmd = new CompanySaveCommand
                        {
                            Company = entity
                        };
                        Bus.Send(cmd);
                    }
                }

                // The reply echoes the mapped input list, so it does not show which companies
                // actually changed.
                return this.Response.AsJson(this.Map<List<ChangeActiveModel>>(companiesModel));
            };

            this.Put["/{id}/inactivate"] = o =>
            {
                var id = Convert.ToInt64(o.id.ToString());

                var entity = Bus.Query<Entities.Company>(new CompanyQuery { CompanyId = id });
                // This mirrors activation: only an existing, active company is switched to
                // inactive.
                if (entity != null && entity.IsInactive == false)
                {
                    entity.IsInactive = true;
                    var cmd = new CompanySaveCommand
                    {
                        Company = entity
                    };
                    Bus.Send(cmd);
                    return this.Response.AsJson(this.Map<CompanyEditModel>(entity));
                }

                return this.Response.AsJson(new ErrorResponse { Error = "Company do not exist or is already Inactive.", Exception = null }, HttpStatusCode.BadRequest);
            };

            this.Put["/inactivateCompanies"] = o =>
            {
                // This is the bulk form of inactivation, with the same silent skipping and echoed
                // input as bulk activation.
                var companiesModel = this.Bind<List<ChangeActiveModel>>();

                foreach (var cModel in companiesModel)
                {
                    var entity = Bus.Query<Entities.Company>(new CompanyQuery { CompanyId = cModel.Id });
                    if (entity != null && entity.IsInactive == false)
                    {
                        entity.IsInactive = true;
                        var cmd = new CompanySaveCommand
                        {
                            Company = entity
                        };
                        Bus.Send(cmd);
                    }
                }

                return this.Response.AsJson(this.Map<List<ChangeActiveModel>>(companiesModel));
            };

            this.Put["/{id}/delete"] = o =>
            {
                var id = Convert.ToInt64(o.id.ToString());

                // The delete saga runs and 202 Accepted is returned without checking that the
                // company exists.
                Bus.Execute(new CompanyDeleteSaga { CompanyId = id, DocumentStore = session.Advanced.DocumentStore });

                return HttpStatusCode.Accepted;
            };

            this.Post["/{companyId}/contact"] = o =>
            {
                var companyId = Convert.ToInt64(o.companyId.ToString());

                var company = Bus.Query<Entities.Company>(new CompanyQuery { CompanyId = companyId });

                if (company == null)
                {
                    // A missing company yields an ErrorResponse with status 200, so the caller
                    // must read the body to detect the failure.
                    return this.Response.AsJson(new ErrorResponse { Error = $"Company doesn't exist." }, HttpStatusCode.OK);
                }

                var contact = this.Bind<CompanyContact>();

                // A contact without an Id is treated as new and given a GUID. That GUID is what
                // the client later uses to update it.
                if (string.IsNullOrEmpty(contact.Id))
                {
                    contact.Id = Guid.NewGuid().ToString();
                }

                // A contact with the same Id is removed and the bound one is added again. An
                // update therefore replaces the whole contact and moves it to the end of the list.
                var oldContact = company.Contacts.FirstOrDefault(x => x.Id == contact.Id);
                if (oldContact != null)
                {
                    company.Contacts.Remove(oldContact);
                }

                // Flags are cleared only after the old copy is removed and before the new one is
                // added. That way the incoming contact ends up as the single default contact.
                if (contact.IsDefaultContact)
                {
                    foreach (var cont in company.Contacts)
                    {
                        cont.IsDefaultContact = false;
                    }
                }

                // The same rule keeps a single IRS authorized signer: the incoming contact takes
                // the role from all others.
                if (contact.IsIRSAuthorizedSigner)
                {
                    foreach (var cont in company.Contacts)
                    {
                        cont.IsIRSAuthorizedSigner = false;
                    }
                }

                company.Contacts.Add(contact);

                var cmd = new CompanySaveCommand
                {
                    Company = company
                };
                Bus.Send(cmd);

                // The saved contact is returned so the client receives any Id generated above.
                return this.Response.AsJson(contact);

            };

            this.Post["/{companyId}/quarterlock/{quarter}"] = o =>
            {
                // companyId stays a string here, unlike the earlier routes, which convert it to
                // long.
                string companyId = o.companyId.ToString();
                int quarter = Convert.ToInt32(o.quarter.ToString());
                // check eligibility
                var eligible = Bus.Query<bool>(new CompanyQuarterLockEligibleQuery { CompanyId = companyId, Quarter = quarter });
                // run the quarter lock process
                if (eligible)
                {
                    // The lock saga runs only after the eligibility query returns true. Its
                    // outcome is not inspected before answering 200.
                    Bus.Execute(new CompanyLockQuarterSaga { CompanyId = companyId, Quarter = quarter });
                    return HttpStatusCode.OK;
                }
                else
                {
                    return this.Response.BadRequestAsJson("UI_Global_Message_QuarterNotEligibleForLock");
                }
            };

            this.Post["/{companyId}/quarterunlock/{quarter}"] = o =>
            {
                string companyId = o.companyId.ToString();
                int quarter = Convert.ToInt32(o.quarter.ToString());
                var model = this.Bind<QuarterUnlockModel>();

                // An unlock needs a non-blank reason, so whitespace alone is rejected. No
                // eligibility check is made before the unlock saga runs.
                if (string.IsNullOrWhiteSpace(model.Reason))
                {
                    return this.Response.BadRequestAsJson("UI_Global_Message_QuarterUnlockMissingReason");
                }

                Bus.Execute(new CompanyUnlockQuarterSaga { Quarter = quarter, CompanyId = companyId, Reason = model.Reason });
                return HttpStatusCode.OK;


            };

            this.Post["/{companyId}/pinregistration"] = o =>
            {
                // The saga is filled from the bound body, the current module config and the raw
                // companyId from the route. Its EFileSubmitModel result decides between 400 with
                // ErrorMessage and 200.
                var saga = new Irs94XPinRegistrationEfileSaga();
                saga.Model = this.Bind<PinRegistrationModel>();
                saga.Config = ModuleConfig.GetModuleConfigCurrent();
                saga.CompanyId = (string)o.companyId;

                var result = Bus.Execute<EFileSubmitModel>(saga);
                if (result.Error)
                {
                    return this.Response.BadRequestAsJson(result.ErrorMessage);
                }
                else
                {
                    return HttpStatusCode.OK;
                }
            };

            #endregion

        }

        #region shared getList

        /// <summary>
        /// Search runs through CompanySearchSaga. Extra carries the total match count, and pageSize
        /// and status are echoed back so the client can page through the results. Exist is true
        /// even when nothing matched.
        /// </summary>
        private SuccessResponse<CompanyEditModel, int> SearchCompanies(PagingModel model)
        {
            var query = new CompanySearchSaga
            {
                PagingModel = model
            };

            var result = Bus.Execute<CompanySearchSagaResult>(query);

            return new SuccessResponse<CompanyEditModel, int>
            {
                Exist = true,
                Collection = this.Map<IList<CompanyEditModel>>(result.Companies),
                Extra = result.Total,
                PageSize = model.pageSize,
                Status = model.status
            };
        }
        #endregion
    }
}
