/*
 * Serves the preparer HTTP API under a configured base route, reading and writing Preparer
 * documents through the request's RavenDB session and using the bus for the search saga, the
 * settings query and index waits. The list handler binds paging input, fills gaps from the stored
 * Application settings, saves the effective values back, runs the search and then fills in blank
 * name controls. The other handlers look up a preparer by id, by the default flag or by SSN,
 * create or update one, or toggle its inactive flag. Each write handler calls Store and
 * SaveChanges before it builds its response.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using Nancy.Responses.Negotiation;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Module.PRPay22.Models.Preparer;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using AutoMapper;
using StringExtensions = RalmeVia.Utils.Extensions.StringExtensions;

#endregion

namespace RalmeVia.Module.PRPay22.Modules.Api
{
	public class PreparerModule : NancyModule
	{
			/// <summary>
			/// Injected session shared by every handler of this module instance.
			/// </summary>
			private readonly IDocumentSession _session;

		/// <summary>
		/// Runs the search saga with the paging model and maps its preparers into the response.
		/// Extra carries the saga's total count. PageSize and Status echo the effective values, so
		/// the client sees any defaults that were applied.
		/// </summary>
		private SuccessResponse<PreparerEditModel, int> SearchPreparers(PagingModel model)
		{
			var s = Bus.Execute<PreparerSearchSagaResult>(new PreparerSearchSaga
				{
					PagingModel = model
				});

			return new SuccessResponse<PreparerEditModel, int>
				{
					Exist = true,
					Collection = this.Map<IList<PreparerEditModel>>(s.Preparers),
					Extra = s.Total,
					PageSize = model.pageSize,
					Status = model.status
				};
		}

		public PreparerModule(IDocumentSession session) : base (RoutesConfig.Instance.ApiPreparer)
		{
			_session = session;
			Put["/getList"] = _ =>
				{
					var model = this.Bind<PagingModel>();
					// An empty or null orderBy falls back to sorting by SSN.
					model.orderBy = string.IsNullOrEmpty(model.orderBy) ? "SSN" : model.orderBy;

					var settings = Bus.Query<Application>(new ApplicationQuery());

					// A zero pageSize means none was supplied. It takes the stored setting, or 4
					// if that is also zero. For example, pageSize 0 with settings.PageSize 10
					// gives 10, and with 0 it gives 4.
					if (model.pageSize == 0)
					{
						model.pageSize = settings.PageSize == 0 ? 4 : settings.PageSize;
					}

					if (model.status == 0)
					{
						// A zero status is handled the same way, falling back to the stored
						// PreparersToShow or to 1.
						model.status = settings.PreparersToShow == 0 ? 1 : settings.PreparersToShow;
					}

					// The effective paging choices are written back and saved before the search. A
					// later request that omits them then reuses the last values.
					settings.PreparersToShow = model.status;
					settings.PageSize = model.pageSize;

					_session.Store(settings);
					_session.SaveChanges();

					var response = SearchPreparers(model);

					// NameControl is filled only in the response, not in the stored document.
					// CompanyName is used when it is non-blank, otherwise CompleteName.
					foreach(var p in response.Collection)
					{
						if (string.IsNullOrWhiteSpace(p.PINS.NameControl))
						{
							var name = string.IsNullOrWhiteSpace(p.CompanyName) ? StringExtensions.ToEfileBusinessNameType(p.CompleteName) : StringExtensions.ToEfileBusinessNameType(p.CompanyName);
							p.PINS.NameControl = StringExtensions.ToEFileNameControl(name);
						}
					}

					return Negotiate.WithView("index").WithModel(response);
				};

			Get["/rawList"] = _ =>
				{
					// Waits until the index has caught up as of this moment, so recently saved
					// preparers appear. The index results are then loaded as Preparer documents.
					var results = _session.Query<Preparer_Search.Result, Preparer_Search>()
										  .Customize(c =>
											{
												c.WaitForNonStaleResultsAsOfNow();
											})
										  .As<Preparer>()
										  .ToList();
					return Response.AsJson(new { results });
				};

			Get["/"] = o =>
				{
					// A missing or blank pid returns an empty new-preparer model with 200 instead
					// of an error.
					var pid = ((string) Request.Query["pid"]);

					if (string.IsNullOrWhiteSpace(pid))
						return Response.AsJson(new PreparerNewModel(), HttpStatusCode.OK);

					var preparer = _session.Load<Preparer>(pid);

					if (preparer != null)
						return Response.AsJson(this.Map<PreparerEditModel>(preparer), HttpStatusCode.OK);

					return Response.AsJson(new ErrorResponse
							{
								Error = "Preparer Doesn't Exist!",
								Exception = null
							}, HttpStatusCode.BadRequest);
				};


			// Returns the first preparer flagged as default that is not inactive. When there is
			// none, it still answers 200, with Exist false and null Data.
			Get["/{ssn}/DEF"] = o =>
				{
					RavenQueryStatistics stats;
					var results = _session.Query<Preparer_Search.Result, Preparer_Search>()
										  .Customize(c =>
											{
												c.WaitForNonStaleResults();
											})
										  .Where(x => x.IsDefaultPreparer && !x.IsInactive)
										  .Statistics(out stats);
					
					var preparer = results.As<Preparer>().FirstOrDefault();

					if(preparer != null)
						return Response.AsJson(new SuccessResponse()
							{
								Exist = true,
								Data = Mapper.Map<PreparerEditModel>(preparer)
							}, HttpStatusCode.OK);

					return Response.AsJson(new SuccessResponse
						{
								Exist = false,
								Data = null
						}, HttpStatusCode.OK);
				};

			Get["/{ssn}/SSN"] = o =>
				{
					// Exact SSN match against the index, waiting for non-stale results first.
					var ssn = ((string)o.ssn);
					RavenQueryStatistics stats;
					var results = _session.Query<Preparer_Search.Result, Preparer_Search>()
										  .Customize(c =>
											{
												c.WaitForNonStaleResults();
											})
										  .Where(x => x.SSN == ssn)
										  .Statistics(out stats);

					var preparer = results.As<Preparer>().FirstOrDefault();

					if (preparer != null)
						return Response.AsJson(new SuccessResponse()
							{
								Exist = true,
								Data = Mapper.Map<PreparerEditModel>(preparer)
							}, HttpStatusCode.OK);

					return Response.AsJson(new SuccessResponse
						{
								Exist = false,
								Data = null
						}, HttpStatusCode.OK);
				};

			Get["/SSN/{ssn}"] = o =>
				{
					var ssn = ((string) o.ssn);
					// Queries the Preparer collection directly, with no named index and no wait
					// for non-stale results. A preparer saved just before may not be found yet.
					var preparer = _session.Query<Preparer>()
						.FirstOrDefault(x => x.SSN == ssn);

					if (preparer != null)
						return Response.AsJson(new SuccessResponse
							{
								Exist = true,
								Data = this.Map<PreparerEditModel>(preparer)
							}, HttpStatusCode.OK);

					return Response.AsJson(new SuccessResponse
						{
								Exist = false,
								Data = null
						}, HttpStatusCode.OK);
				};

			Post["/"] = _ =>
				{
					var preparerModel = this.Bind<PreparerNewModel>();
					var preparer = this.Map<Preparer>(preparerModel);
					_session.Store(preparer);
					_session.SaveChanges();

					// The saga receives the session's document store and runs after SaveChanges.
					Bus.Execute(new WaitForNonStaleIndexesSaga
					{
						DocumentStore = _session.Advanced.DocumentStore
					});


					return Response.AsJson(this.Map<PreparerEditModel>(preparer));
				};
			
			Put["/"] = _ =>
			{
				// The id comes from the query string, not from the bound body.
				var pid = ((string)Request.Query["pid"]);
				var preparerModel = this.Bind<PreparerEditModel>();
				var preparer = _session.Load<Preparer>(pid);
				if (preparer == null)
					return Response.AsJson(new ErrorResponse
												{
													Error = "Preparer Do Not Exist!",
													Exception = null
												}, HttpStatusCode.BadRequest);			
				// Copies the bound model onto the loaded entity, so the stored document keeps its
				// identity while taking the edited values.
				preparer = this.Map(preparerModel, preparer);
				_session.Store(preparer);
				_session.SaveChanges();

				return Response.AsJson(this.Map<PreparerEditModel>(preparer));
				};

			Put["/activate"] = _ =>
			{
				var pid = ((string)Request.Query["pid"]);
				
				var preparer = _session.Load<Preparer>(pid);
				if (preparer == null)
					return Response.AsJson(new ErrorResponse
					{
						Error = "Preparer Not Found!",
						Exception = null
					}, HttpStatusCode.BadRequest);

				// Activating an already active preparer is rejected with 400 and changes nothing.
				if (!preparer.IsInactive)
					return Response.AsJson(new ErrorResponse
												{
													Error = "Preparer already active!",
													Exception = null
												}, HttpStatusCode.BadRequest);

				preparer.IsInactive = false;
				_session.Store(preparer);
				_session.SaveChanges();

				return Response.AsJson(this.Map<PreparerEditModel>(preparer));
			};


			Put["/inactivate"] = _ =>
			{
				var pid = ((string)Request.Query["pid"]);

				var preparer = _session.Load<Preparer>(pid);
				if (preparer == null)
					return Response.AsJson(new ErrorResponse
					{
						Error = "Preparer Not Found!",
						Exception = null
					}, HttpStatusCode.BadRequest);

				if (preparer.IsInactive)
					return Response.AsJson(new ErrorResponse
					{
						Error = "Preparer already inactive!",
						Exception = null
					}, HttpStatusCode.BadRequest);

				preparer.IsInactive = true;
				// Inactivating also clears the default flag, so a later reactivation does not
				// restore it as the default preparer.
				preparer.IsDefaultPreparer = false;
				_session.Store(preparer);
				_session.SaveChanges();

				return Response.AsJson(this.Map<PreparerEditModel>(preparer));
			};
		}
	}
}
