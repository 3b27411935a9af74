/*
 * Exposes HTTP routes for a company's employee records and returns mapped models as JSON, or as an
 * "index" view for one paged search. A request-scoped RavenDB session handles direct loads, index
 * queries and saves, while the message bus handles searches, queries, deletion and waiting for
 * indexes. Many routes read companyId and id from the query string, bind the body to a model, and
 * check that the employee belongs to that company before they change anything. Writes call Store
 * and then SaveChanges on the shared session. Create and delete then wait for non-stale indexes,
 * so later index-backed searches see the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Models.Infrastructure;
using Raven.Client;
using Raven.Client.Linq;
using Raven.Client.Indexes;
using RalmeVia.Config;
using simplyCQRS;
using Nancy.Responses.Negotiation;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class EmployeeModule : NancyModule
    {
        /// <summary>
        /// Injected once per module instance and captured by every route lambda, so loads, queries
        /// and saves within one request go through the same unit of work.
        /// </summary>
        private readonly IDocumentSession _session;

        /// <summary>
        /// Runs the search saga with the client's paging model and company, then maps the resulting
        /// entities to edit models. Total goes into Extra, and pageSize and status are echoed back
        /// so the client can page. Exist is set to true even when the search returns no employees.
        /// </summary>
        private SuccessResponse<EmployeeEditModel, int> SearchEmployees(PagingModel model, string companyId)
        {
          var searchEmployeesSagaResult =
                Bus.Execute<EmployeeSearchSagaResult>(new EmployeeSearchSaga()
                {
                    PagingModel = model,
                    CompanyId = companyId
                });
            return new SuccessResponse<EmployeeEditModel, int>()
            {
                Exist = true,
                Collection = this.Map<IList<EmployeeEditModel>>(searchEmployeesSagaResult.Employees),
                Extra = searchEmployeesSagaResult.Total,
                PageSize = model.pageSize,
                Status = model.status,
            };
        }

        /// <summary>
        /// The base path for every route below comes from RoutesConfig.ApiEmployee. The handlers
        /// are lambdas registered here and run per request.
        /// </summary>
        public EmployeeModule(IDocumentSession session)
            : base(RoutesConfig.Instance.ApiEmployee)
        {
            _session = session;

            // Although read-only, this route is a PUT so the paging model can come from the body.
            // Negotiate lets JSON clients receive the response model, while view-accepting clients
            // get "index".
            Put["/getList"] =
                _ =>
                {
                    var companyId = (string) Request.Query["companyId"];
                    var model = this.Bind<PagingModel>();

                    var response = SearchEmployees(model, companyId);

                    return Negotiate.WithView("index").WithModel(response);
                };

            Put["/getAllList"] =
              _ =>
              {
                  var companyId = (string)Request.Query["companyId"];
                  var pagingModel = this.Bind<PagingModel>();
                  pagingModel.orderBy = string.IsNullOrEmpty(pagingModel.orderBy) ? "SSN" : pagingModel.orderBy;
                  pagingModel.pageSize = 1024;

                  RavenQueryStatistics stats;
                  // Queries the Employee_Search index for this company's active employees, ordered
                  // by last name. A companyId missing from the query string compares against null.
                  var employeesQuery = _session.Query<Employee_Search.Result, Employee_Search>()
                       .Where(x => x.CompanyId == companyId && !x.IsInactive)
                       .Statistics(out stats)
                       .OrderBy(x => x.LastName);

                    List<Employee> items = new List<Employee>();
                    // Streaming walks every matching result instead of stopping at a normal
                    // query's page limit. Each Current.Document is the stored Employee, so Extra
                    // is the full count of active employees.
                    using (var enumerator = _session.Advanced.Stream(employeesQuery.As<Employee>()))
                    {
                        while (enumerator.MoveNext()) items.Add(enumerator.Current.Document);
                    }

                    var result = new SuccessResponse<EmployeeEditModel, int>()
                  {
                      Exist = true,
                        Collection = this.Map<IList<EmployeeEditModel>>(items).ToList(),
                        Extra = items.Count,
                  };

                  return Response.AsJson(result, HttpStatusCode.OK);
                 
              };

            // Unlike getAllList, the body's includeInactives flag decides whether inactive
            // employees are returned. Sorting by last name happens in memory after the bus query,
            // and Extra is left unset.
            Put["/getAll"] =
               _ =>
               {
                   var pagingModel = this.Bind<PagingModel>();

                   var query = Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery()
                   {
                       CompanyId = (string)Request.Query["companyId"],
                       IncludeInactives = pagingModel.includeInactives
                   });

                   var orderByLastName = query.Employees.OrderBy(x => x.LastName);

                   var result = new SuccessResponse<EmployeeEditModel, int>()
                   {
                       Exist = true,
                       Collection = this.Map<IList<EmployeeEditModel>>(orderByLastName).ToList(),
                   };

                   return Response.AsJson(result, HttpStatusCode.OK);
               };

            Get["/"] =
                _ =>
                {
                    // An id that is absent, empty or whitespace-only counts as no id and takes the
                    // else branch.
                    var id = (string)Request.Query["id"];
                    Employee employee;
                    if (!string.IsNullOrWhiteSpace(id))
                    {
                        employee = Bus.Query<Employee>(new EmployeeQuery()
                            {
                                EmployeeId = id
                            });

                    }
                    else
                    {
                        // A blank Employee with IsRegular set to true serves as the starting form
                        // for a new employee. Nothing is stored.
                        employee = new Employee();
                        employee.IsRegular = true;
                    }
                    return Response.AsJson(this.Map<EmployeeEditModel>(employee), HttpStatusCode.OK);
                };

            // Searches by SSN across all companies and returns the first match as an
            // EmployeeNewModel, which suits pre-filling a create form. A miss still answers 200
            // with Exist false and null Data, so callers must check Exist rather than the status
            // code.
            Get["/SSN/GlobalSearch/{ssn}"] =
                 (o) =>
                 {
                   
                     string ssn = o.ssn;

                     RavenQueryStatistics statistics;
                  
                        var employee = _session
                            .Query<Employee_Search.Result, Employee_Search>()
                            .Where(x => x.SSN == ssn)
                            .Statistics(out statistics)
                            .As<Employee>()
                            .FirstOrDefault();
                        if (employee != null)
                        {
                            return Response.AsJson(new SuccessResponse()
                            {
                                Exist = true,
                                Data = this.Map<EmployeeNewModel>(employee)
                            }, HttpStatusCode.OK);
                        }

                       return Response.AsJson(new SuccessResponse()
                        {
                            Exist = false,
                            Data = null
                        }, HttpStatusCode.OK);

                 
                 };


            // Same lookup as the global search but limited to one company. A hit is mapped to
            // EmployeeEditModel instead of EmployeeNewModel.
            Get["/SSN/CompanySearch/{ssn}"] =
                (o) =>
                {
                    var companyId = (string)Request.Query["companyId"];
                    string ssn = o.ssn;

                    RavenQueryStatistics statistics;

                        var employee = _session
                            .Query<Employee_Search.Result, Employee_Search>()
                            .Where(x => x.CompanyId == companyId && x.SSN == ssn)
                            .Statistics(out statistics)
                            .As<Employee>()
                            .FirstOrDefault();
                        if (employee != null)
                        {
                            return Response.AsJson(new SuccessResponse()
                                {
                                    Exist = true,
                                    Data = this.Map<EmployeeEditModel>(employee)
                                }, HttpStatusCode.OK);
                        }

                        return Response.AsJson(new SuccessResponse()
                        {
                            Exist = false,
                            Data = null
                        }, HttpStatusCode.OK);

                    
                };

            Post["/"] =
                _ =>
                {
                    var companyId = (string)Request.Query["companyId"];
                    var model = this.Bind<EmployeeNewModel>();
                    // The company must exist before anything is mapped. An unknown or missing
                    // companyId gets a 400 and nothing is stored.
                    var s = _session.Load<Company>(companyId);
                    if (s == null)
                    {
                        return Response.AsJson(new ErrorResponse()
                        {
                            Error = "Company do not exist!",
                            Exception = null
                        }, HttpStatusCode.BadRequest);
                    }

                        var entity = this.Map<Employee>(model);

                        // The company id inside the posted body must equal the loaded company's
                        // Id. This stops a request scoped to one company from creating an employee
                        // under another.
                        if (s.Id != entity.CompanyId)
                        {
                            return Response.AsJson(new ErrorResponse()
                             {
                                 Error = "Company Id Mismatch",
                                 Exception = null
                             }, HttpStatusCode.BadRequest); 
                        }

                       

                        _session.Store(entity);
                        _session.SaveChanges();

                       // Blocks until indexes catch up with the save, so an immediate getList or
                       // SSN search includes the new employee.
                       Bus.Execute(new WaitForNonStaleIndexesSaga()
                        {
                            DocumentStore = _session.Advanced.DocumentStore
                        });

                        return Response.AsJson(this.Map<EmployeeEditModel>(entity), HttpStatusCode.OK);
                    
                };

            Put["/"] =
                _ =>
                {
                    var companyId = (string)Request.Query["companyId"];
                    var id = (string)Request.Query["id"];
                    var model = this.Bind<EmployeeEditModel>();

                   
                        // Both documents are loaded before validation. A missing employee is
                        // reported first, then a missing company or an employee that belongs to a
                        // different company.
                        var e = _session.Load<Employee>(id);
                        var c = _session.Load<Company>(companyId);
                        if (e == null)
                        {
                            return Response.AsJson(new ErrorResponse()
                            {
                                Error = "Employee Do Not Exist!",
                                Exception = null
                            }, HttpStatusCode.BadRequest);
                        }

                        if (c == null || c.Id != e.CompanyId)
                        {
                            return Response.AsJson(new ErrorResponse()
                            {
                                Error = "Company Id Mismatch",
                                Exception = null
                            }, HttpStatusCode.BadRequest); 
                        }

                       // Copies the bound edit model onto the loaded entity and assigns the result
                       // back, so the stored document is the updated version of the one loaded. No
                       // index wait follows, unlike create and delete.
                       e = this.Map(model, e);

                        _session.Store(e);
                        _session.SaveChanges();

                       return Response.AsJson(this.Map<EmployeeEditModel>(e), HttpStatusCode.OK);
                    
                };

            // Checks run in order: the employee exists, it belongs to companyId, and it is
            // currently inactive. Each failure returns 400 before the flag is touched, so
            // activating twice fails the second time instead of being ignored.
            Put["/activate"] =
                _ =>
                {
                    var companyId = (string)Request.Query["companyId"];
                    var id = (string)Request.Query["id"];
                    
                    var entity = _session.Load<Employee>(id);
                    if (entity == null)
                    {
                        return Response.AsJson(new ErrorResponse()
                        {
                            Error = "Employee Not Found!",
                            Exception = null
                        }, HttpStatusCode.BadRequest);
                    }
                    
                    if (entity.CompanyId != companyId)
                    {
                        return Response.AsJson(new ErrorResponse()
                        {
                            Error = "Company Mismatch!",
                            Exception = null
                        }, HttpStatusCode.BadRequest); 
                    }

                    if (!entity.IsInactive) {
                        return Response.AsJson(new ErrorResponse() {
                            Error = "Employee already active!",
                            Exception = null
                        }, HttpStatusCode.BadRequest);
                    }

                    entity.IsInactive = false;

                    _session.Store(entity);
                    _session.SaveChanges();

                    return Response.AsJson(this.Map<EmployeeEditModel>(entity), HttpStatusCode.OK);
                };

            // Mirror of activate with the final check reversed. An employee that is already
            // inactive gets a 400, and only an active one is flagged inactive and saved.
            Put["/inactivate"] =
                _ =>
                {
                    var companyId = (string)Request.Query["companyId"];
                    var id = (string)Request.Query["id"];
                    
                    var entity = _session.Load<Employee>(id);
                    if (entity == null)
                    {
                        return Response.AsJson(new ErrorResponse()
                        {
                            Error = "Employee Not Found!",
                            Exception = null
                        }, HttpStatusCode.BadRequest);
                    }
                    if (entity.CompanyId != companyId)
                    {
                        return Response.AsJson(new ErrorResponse()
                        {
                            Error = "Company Mismatch!",
                            Exception = null
                        }, HttpStatusCode.BadRequest);
                    }

                    if (entity.IsInactive)
                    {
                        return Response.AsJson(new ErrorResponse()
                        {
                            Error = "Employee already inactive!",
                            Exception = null
                        }, HttpStatusCode.BadRequest);
                    }

                    entity.IsInactive = true;

                    _session.Store(entity);
                    _session.SaveChanges();

                    return Response.AsJson(this.Map<EmployeeEditModel>(entity), HttpStatusCode.OK);
                };

            Put["/delete"] =
              o =>
              {
                  var id = (string)Request.Query["id"];
                 

                  // Deletion takes only the id. Neither company nor existence is checked here, and
                  // the route answers 200 once the index wait below returns.
                  Bus.Send(new EmployeeDeleteByIdCommand()
                      {
                          Id = id
                      });

                    // Waiting here keeps a deleted employee from reappearing in index-backed
                    // searches made right after this call.
                    Bus.Execute(new WaitForNonStaleIndexesSaga()
                    {
                        DocumentStore = _session.Advanced.DocumentStore
                    });

                  return HttpStatusCode.OK;

              };

            Get["/getCodesCFSE"] =
            o =>
            {
                var app = Bus.Query<Application>(new ApplicationQuery());
                var codesCFSE = Bus.Query<List<CodesCFSE>>(new CodesCFSESearchAllQuery());
                var cfseCodesModel = new List<EmployeeCategoryCFSEModel>();

                // int.Parse requires every code to be numeric and throws otherwise. LanguageId 1
                // selects the English description, and any other value selects Spanish.
                codesCFSE.ForEach(x => cfseCodesModel.Add(
                    new EmployeeCategoryCFSEModel() 
                    { 
                        Id = int.Parse(x.Code), 
                        Code = x.Code, 
                        Description = app.SystemSetup.Preferences.LanguageId == 1 ? x.English : x.Spanish
                    }));

                // Ordering is by the Code string, not by the parsed Id, so "10" sorts before "2".
                return cfseCodesModel.OrderBy(x => x.Code).ToList();
            };

            // Binds the edit model, computes the age on December 31 of the application's Year, and
            // returns the same model with IsValidAge possibly set.
            Put["/validEmployeeAge"] =
            o =>
            {
                var employee = this.Bind<EmployeeEditModel>();
                var app = Bus.Query<Application>(new ApplicationQuery());

                // DateTime.Parse and int.Parse throw on a BirthDate or Year that cannot be parsed,
                // which fails the request instead of returning a validation result.
                DateTime birthdate = DateTime.Parse(employee.BirthDate);
                DateTime date1 = new DateTime(int.Parse(app.Year), 12, 31);
                TimeSpan diff = date1 - birthdate;
                // Dividing whole days by 365.25 gives the age in years including leap days. For
                // example, 9861 days gives 26.998, which counts as under 27, while 9862 days gives
                // 27.0, which does not.
                var age = diff.Days / 365.25;

                // The flag is only ever set to true here. An employee aged 27 or more keeps
                // whatever IsValidAge value the bound model carried.
                if (age < 27)
                {
                    employee.IsValidAge = true;
                }

                return Response.AsJson(employee, HttpStatusCode.OK);
            };

        }
    }
}
