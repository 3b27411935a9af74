/*
 * Exposes a Nancy JSON API over Preparer documents stored in RavenDB: paged listing, raw listing,
 * lookup by id, default flag or SSN, create, update, and activate/inactivate. Every route shares
 * the one injected document session, and each write calls SaveChanges before responding. Entities
 * are turned into PreparerEditModel or built from bound request models through this.Map or
 * Mapper.Map. The paged list also saves the chosen page size and status back to the Application
 * settings document, so later calls that send zeros reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Responses.Negotiation;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Models.Infrastructure;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models.Infrastructure.Config;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class PreparerModule : NancyModule
    {
        /// <summary>
        /// Document session passed in through the constructor; every route reads and writes through
        /// it, so changes persist only where SaveChanges is called.
        /// </summary>
        private readonly IDocumentSession _session;

        /// <summary>
        /// Runs PreparerSearchSaga on the bus and wraps its page of preparers in a SuccessResponse,
        /// with Extra carrying the saga's Total and PageSize and Status echoed from the request so
        /// the caller can page.
        /// </summary>
        private SuccessResponse<PreparerEditModel, int> SearchPreparers(PagingModel model)
        {
            var reslut = simplyCQRS.Bus.Execute<PreparerSearchSagaResult>(new PreparerSearchSaga
            {
                PagingModel = model
            });

            return new SuccessResponse<PreparerEditModel, int>
            {
                Exist = true,
                Collection = this.Map<IList<PreparerEditModel>>(reslut.Preparers),
                Extra = reslut.Total,
                PageSize = model.pageSize,
                Status = model.status
            };
        }

        /// <summary>
        /// Route paths below are relative to the base path RoutesConfig.Instance.ApiPreparer.
        /// </summary>
        public PreparerModule(IDocumentSession session)
            : base(RoutesConfig.Instance.ApiPreparer)
        {
            _session = session;


            Put["/getList"] = _ =>
            {
                var model = this.Bind<PagingModel>();
                // A missing orderBy falls back to sorting by SSN.
                model.orderBy = string.IsNullOrEmpty(model.orderBy) ? "SSN" : model.orderBy;

                //get application default setting for page size
                var app = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                // Zero means the client sent no page size; the app setting is used, or 4 if that
                // is also zero.
                if (model.pageSize == 0)
                {
                    //still not page size saved for this user; get it from app default
                    model.pageSize = app.PageSize == 0 ? 4 : app.PageSize;
                }
                // Same fallback for status: the app's PreparersToShow, or 1 if that is zero too.
                if (model.status == 0)
                {
                    //still no status saved for this user; get it from app default
                    model.status = app.PreparersToShow == 0 ? 1 : app.PreparersToShow;
                }
                // Whatever values were settled on become the new app defaults and are saved before
                // searching; e.g. a request with pageSize 0 against an app PageSize of 0 yields 4,
                // which is stored, so the next zero request also gets 4.
                app.PreparersToShow = model.status;
                app.PageSize = model.pageSize;
                _session.Store(app);
                _session.SaveChanges();

                var result = SearchPreparers(model);

                //loop and set
                foreach (var x in result.Collection)
                {
                    //pins shouldnt be null
                    if(string.IsNullOrWhiteSpace(x.PINS.NameControl))
                    {
                        // Company name is preferred for the name control; the complete name is
                        // used only when the company name is blank.
                        var name = string.IsNullOrWhiteSpace(x.CompanyName)
                            ? x.CompleteName.ToEfileBusinessNameType()
                            : x.CompanyName.ToEfileBusinessNameType();
                        // This fills the name control only on the returned models; no SaveChanges
                        // follows, so the stored documents keep their empty value.
                        x.PINS.NameControl = name.ToEFileNameControl();
                    }
                }
                return Negotiate.WithView("index").WithModel(result);
            };

            Get["/rawList"] = _ =>
            {
                // Returns every preparer from the Preparer_Search index, waiting until the index
                // has caught up with writes made before this query, wrapped as a JSON object under
                // "data".
                var preparers = _session.Query<RalmeVia.Module.PRPay17.Data.Indexes.Preparer_Search.Result, RalmeVia.Module.PRPay17.Data.Indexes.Preparer_Search>()
                    .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                    .As<RalmeVia.Module.PRPay17.Data.Entities.Preparer>()
                    .ToList();

                return Response.AsJson(new
                                           {
                                               data = preparers
                                           });
            };
            Get["/"] = _ =>
            {
                var pid = (String)Request.Query.pid;
                // With no pid the client gets a blank PreparerNewModel, for filling in a new
                // preparer.
                if (string.IsNullOrWhiteSpace(pid))
                {
                    return Response.AsJson(new PreparerNewModel());
                }
                var item = _session.Load<RalmeVia.Module.PRPay17.Data.Entities.Preparer>(pid);
                if (item != null)
                {
                    return Response.AsJson(this.Map<PreparerEditModel>(item));
                }
                // An unknown pid gives a 400 with an ErrorResponse instead of an empty result.
                return Response.AsJson(new ErrorResponse { Error = "Preparer Doesn't Exist!", Exception = null }, HttpStatusCode.BadRequest);
            };

            Get["/{ssn}/DEF"] = o =>
            {
                RavenQueryStatistics stats;
                // Picks the first preparer flagged as default that is not inactive, waiting for a
                // non-stale index; the {ssn} route value is not read here.
                var defaultPreparer = _session.Query<Preparer_Search.Result, Preparer_Search>()
                    .Customize(c => c.WaitForNonStaleResults())
                    .Where(x => x.IsDefaultPreparer && !x.IsInactive)
                    .Statistics(out stats)
                    .As<RalmeVia.Module.PRPay17.Data.Entities.Preparer>().FirstOrDefault();

                // Both outcomes are returned with status 200; Exist tells the caller whether a
                // default preparer was found.
                return defaultPreparer != null ? Response.AsJson(new SuccessResponse
                {
                    Exist = true,
                    Data = Mapper.Map<PreparerEditModel>(defaultPreparer)
                }) : Response.AsJson(new SuccessResponse
                                          {
                                              Exist = false,
                                              Data = null
                                          });
            };

            Get["/{ssn}/SSN"] = o =>
            {
                var ssn = (string)o.ssn;
                RavenQueryStatistics s;

                // Exact SSN match through the Preparer_Search index after waiting for non-stale
                // results; a miss returns Exist = false rather than an error status.
                var defaultPreparer = _session.Query<Preparer_Search.Result, Preparer_Search>()
                    .Customize(c => c.WaitForNonStaleResults())
                    .Where(x => x.SSN == ssn)
                    .Statistics(out s)
                    .As<RalmeVia.Module.PRPay17.Data.Entities.Preparer>().FirstOrDefault();

                return defaultPreparer != null ? Response.AsJson(new SuccessResponse
                                          {
                                              Exist = true,
                                              Data = Mapper.Map<PreparerEditModel>(defaultPreparer)
                                          }) :
                        Response.AsJson(new SuccessResponse
                                              {
                                                  Exist = false,
                                                  Data = null
                                              });

            };
            Get["/SSN/{ssn}"] = o =>
            {
                var ssn = (string)o.ssn;
                // Unlike the /{ssn}/SSN route, this queries Preparer documents directly without
                // the index or a staleness wait, so a very recent write may not be seen.
                var item = _session.Query<RalmeVia.Module.PRPay17.Data.Entities.Preparer>().FirstOrDefault(x => x.SSN == ssn);
                return item != null ? Response.AsJson(new SuccessResponse
                                          {
                                              Exist = true,
                                              Data = this.Map<PreparerEditModel>(item)
                                          }) :
                        Response.AsJson(new SuccessResponse
                                              {
                                                  Exist = false,
                                                  Data = null
                                              });
            };
            Post["/"] = _ =>
            {
                var model = this.Bind<PreparerNewModel>();
                var item = this.Map<RalmeVia.Module.PRPay17.Data.Entities.Preparer>(model);

                _session.Store(item);
                _session.SaveChanges();
                // After saving, the WaitForNonStaleIndexesSaga is run with the session's document
                // store before the response is sent.
                simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

                return Response.AsJson(this.Map<PreparerEditModel>(item));
            };


            Put["/"] = _ =>
            {
                // The preparer id comes from the pid query string, not from the bound body.
                var id = (String)Request.Query.pid;
                var model = this.Bind<PreparerEditModel>();
                var item = _session.Load<RalmeVia.Module.PRPay17.Data.Entities.Preparer>(id);
                if (item == null)
                {
                    return Response.AsJson(new ErrorResponse { Error = "Preparer Do Not Exist!", Exception = null }, HttpStatusCode.BadRequest);
                }
                // Bound values are mapped onto the loaded entity, so the stored document is
                // updated rather than replaced by a new one.
                item = this.Map(model, item);

                _session.Store(item);
                _session.SaveChanges();

                return Response.AsJson(this.Map<PreparerEditModel>(item));
            };

            Put["/activate"] = _ =>
            {
                var pid = (String)Request.Query.pid;
                var preparer = _session.Load<Preparer>(pid);

                if (preparer == null)
                {
                    return Response.AsJson(new ErrorResponse { Error = "Preparer Not Found!", Exception = null }, HttpStatusCode.BadRequest);
                }
                else if (preparer.IsInactive == false)
                {
                    return Response.AsJson(new ErrorResponse { Error = "Preparer already active!", Exception = null }, HttpStatusCode.BadRequest);
                }
                // Only the inactive flag is cleared; the default flag cleared on inactivation is
                // not restored.
                preparer.IsInactive = false;
                _session.Store(preparer);
                _session.SaveChanges();

                return Response.AsJson(this.Map<PreparerEditModel>(preparer));
            };
            Put["/inactivate"] = _ =>
            {
                var pid = (String)Request.Query.pid;
                var preparer = _session.Load<Preparer>(pid);

                if (preparer == null)
                {
                    return Response.AsJson(new ErrorResponse { Error = "Preparer Not Found!", Exception = null }, HttpStatusCode.BadRequest);
                }
                else if (preparer.IsInactive)
                {
                    return Response.AsJson(new ErrorResponse { Error = "Preparer already inactive!", Exception = null }, HttpStatusCode.BadRequest);
                }
                preparer.IsInactive = true;
                // An inactive preparer is also stripped of the default flag, so it is no longer
                // marked default while hidden from the default lookup, which skips inactive
                // preparers.
                preparer.IsDefaultPreparer = false;
                _session.Store(preparer);
                _session.SaveChanges();

                return Response.AsJson(this.Map<PreparerEditModel>(preparer));
            };
        }
    }
}
