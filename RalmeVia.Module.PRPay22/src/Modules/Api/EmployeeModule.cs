/*
 * Serves HTTP routes for employee records, scoped by a `companyId` query-string value. Reads go
 * either through the simplyCQRS bus (sagas and queries) or straight to the RavenDB
 * `Employee_Search` index through the injected `IDocumentSession`. Writes load the document, check
 * that it belongs to the requested company, then call `Store` and `SaveChanges` on that same
 * session. Entities are mapped to `EmployeeEditModel` or `EmployeeNewModel` with `this.Map` and
 * returned as JSON. A failed check returns 400 with an `ErrorResponse`, and create and delete run
 * `WaitForNonStaleIndexesSaga` after writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.Employee;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Models.Paging;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class EmployeeModule : Nancy.NancyModule
    {
        /// <summary>
        /// One session is injected per module instance and shared by every route handler below, so
        /// loads, stores and commits in a request all go through it.
        /// </summary>
        private readonly IDocumentSession _session;
        
        /// <summary>
        /// Hands paging and filtering to `EmployeeSearchSaga` and wraps the result. The page goes
        /// in `Collection` and the saga's total count in `Extra`, and `pageSize` and `status` are
        /// echoed back from the request model so the caller can work out the page count.
        /// </summary>
        private SuccessResponse<EmployeeEditModel, int> SearchEmployees(PagingModel model,
            string companyId)
        {
            var employeesSearch =
                simplyCQRS.Bus.Execute<EmployeeSearchSagaResult>(new EmployeeSearchSaga { PagingModel = model, CompanyId = companyId });

            return new SuccessResponse<EmployeeEditModel, int>
            {
                Exist = true,
                Collection = this.Map<IList<EmployeeEditModel>>(employeesSearch.Employees),
                Extra = employeesSearch.Total,
                PageSize = model.pageSize,
                Status = model.status
            };
        }

        public EmployeeModule(IDocumentSession session)
            : base(RoutesConfig.Instance.ApiEmployee)
        {
            _session = session;

            // `Negotiate` picks the response format from the request, so the same response object
            // can render the "index" view or be serialized.
            Put["/getList"] = _ =>
            {
                string companyId = Request.Query["companyId"];

                var model = this.Bind<PagingModel>();
                var response = SearchEmployees(model, companyId);

                return Negotiate.WithView("index").WithModel(response);
            };

            Put["/getAllList"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var model = this.Bind<PagingModel>();

                model.orderBy = string.IsNullOrEmpty(model.orderBy) ? "SSN" : model.orderBy;
                model.pageSize = 1024;

                RavenQueryStatistics stats;

                // Filters the index to active employees of the given company and sorts by last
                // name; the bound paging model is not passed to this query.
                var query = _session.Query<Employee_Search.Result, Employee_Search>()
                            .Where(x => x.CompanyId == companyId && x.IsInactive == false)
                            .Statistics(out stats)
                            .OrderBy(x => x.LastName);

                var employees = new List<Employee>();
                // `Stream` walks every matching document instead of returning one page of results.
                // Each streamed item wraps the stored entity, which is read from
                // `Current.Document`.
                using (var enumerator = _session.Advanced.Stream(query.As<Employee>()))
                {
                    while (enumerator.MoveNext())
                    {
                        employees.Add(enumerator.Current.Document);
                    }
                }

                // `Extra` is the number of streamed employees, so here it always equals the length
                // of `Collection`.
                var response = new SuccessResponse<EmployeeEditModel, int>
                {
                    Exist = true,
                    Collection = this.Map<IList<EmployeeEditModel>>(employees).ToList(),
                    Extra = employees.Count,
                };

                return Response.AsJson(response);
            };

            Put["/getAll"] = _ =>
            {
                var model = this.Bind<PagingModel>();

                // The bus query returns the company's employees, including inactive ones only when
                // `includeInactives` is set. Sorting by last name happens in memory after the
                // query, and `Extra` is left unset.
                var employees = (from employee in simplyCQRS.Bus.Query<EmployeesAllFromCompanyIdQueryResult>(new EmployeesAllFromCompanyIdQuery { CompanyId = (string)Request.Query["companyId"], IncludeInactives = model.includeInactives }).Employees orderby employee.LastName select employee).ToList();
                
                var response = new SuccessResponse<EmployeeEditModel, int>
                {
                    Exist = true,
                    Collection = this.Map<IList<EmployeeEditModel>>(employees).ToList()
                };

                return Response.AsJson(response);
            };

            Get["/"] = _ =>
            {
                string id = Request.Query["id"];
                // A null, empty or whitespace id does not query anything; it returns a new default
                // `Employee` with `IsRegular` set to true.
                var employee = !string.IsNullOrWhiteSpace(id) ? simplyCQRS.Bus.Query<Employee>(new EmployeeQuery { EmployeeId = id }) : new Employee() { IsRegular = true };

                return Response.AsJson(this.Map<EmployeeEditModel>(employee));
            };

            // Matches the SSN across all companies and maps a hit to `EmployeeNewModel`, unlike
            // the company-scoped search below. A miss returns `Exist` false with null `Data`, not
            // an error status.
            Get["/SSN/GlobalSearch/{ssn}"] = o =>
            {
                string ssn = o.ssn;

                RavenQueryStatistics stats;
                // `As<Employee>()` turns index results into the stored document type. If several
                // employees share the SSN, `FirstOrDefault` returns only the first.
                var employee = _session.Query<Employee_Search.Result, Employee_Search>()
                    .Where(x => x.SSN == ssn)
                    .Statistics(out stats)
                    .As<Employee>()
                    .FirstOrDefault();

                if (employee != null)
                {
                    var response = new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<EmployeeNewModel>(employee)
                    };
                    return Response.AsJson(response);
                }

                return Response.AsJson(new SuccessResponse { Exist = false, Data = null });
            };

            // Same lookup as the global search, but limited to the `companyId` query value and
            // mapped to `EmployeeEditModel`.
            Get["/SSN/CompanySearch/{ssn}"] = o =>
            {
                string companyId = Request.Query["companyId"];
                string ssn = o.ssn;

                RavenQueryStatistics stats;
                var employee = _session.Query<Employee_Search.Result, Employee_Search>()
                    .Where(x => x.CompanyId == companyId && x.SSN == ssn)
                    .Statistics(out stats)
                    .As<Employee>()
                    .FirstOrDefault();

                if (employee != null)
                {
                    var response = new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<EmployeeEditModel>(employee)
                    };
                    return Response.AsJson(response);
                }

                return Response.AsJson(new SuccessResponse { Exist = false, Data = null });
            };

            // Creates an employee only if the company in the query exists and the `CompanyId`
            // mapped from the body equals its Id. For example, query "companies/1" with body
            // "companies/2" returns 400 "Company Id Mismatch".
            Post["/"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                var model = this.Bind<EmployeeNewModel>();

                var company = _session.Load<Company>(companyId);

                if (company == null)
                {
                    var err = new ErrorResponse { Error = "Company do not exist!", };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                var employee =
                    this.Map<Employee>(model);

                if (company.Id != employee.CompanyId)
                {
                    var err = new ErrorResponse { Error = "Company Id Mismatch", };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                // `Store` registers the new entity with the session and `SaveChanges` commits it,
                // so the mapped response below comes from the stored entity.
                _session.Store(employee);
                _session.SaveChanges();

                // Runs `WaitForNonStaleIndexesSaga` against the session's document store after
                // committing.
                simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

                return Response.AsJson(this.Map<EmployeeEditModel>(employee));
            };

            // Updates an existing employee. The ownership check compares the company with the
            // stored employee's `CompanyId`, not anything in the request body.
            Put["/"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                string id = Request.Query["id"];
                var model = this.Bind<EmployeeEditModel>();

                var employee = _session.Load<Employee>(id);
                var company = _session.Load<Company>(companyId);

                if (employee == null)
                {
                    var err = new ErrorResponse { Error = "Employee Do Not Exist!", };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                if (company == null || company.Id != employee.CompanyId)
                {
                    var err = new ErrorResponse { Error = "Company Id Mismatch", };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                // The model is mapped onto the loaded instance rather than into a new one, so the
                // session keeps tracking the same document.
                employee = this.Map(model, employee);

                _session.Store(employee);
                _session.SaveChanges();

                return Response.AsJson(this.Map<EmployeeEditModel>(employee));
            };

            // Checks run in a fixed order: existence, then company, then current state. An unknown
            // id gives "Employee Not Found!" before any company check, and an already active
            // employee gets a 400 instead of a silent success.
            Put["/activate"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                string id = Request.Query["id"];

                var employee = _session.Load<Employee>(id);

                if (employee == null)
                {
                    var err = new ErrorResponse { Error = "Employee Not Found!", };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                if (employee.CompanyId != companyId)
                {
                    var err = new ErrorResponse { Error = "Company Mismatch!" };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                if (!employee.IsInactive)
                {
                    var err = new ErrorResponse { Error = "Employee already active!" };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                employee.IsInactive = false;

                _session.Store(employee);
                _session.SaveChanges();

                return Response.AsJson(this.Map<EmployeeEditModel>(employee));

            };

            // Mirrors activate: the same check order, but rejecting an employee that is already
            // inactive before setting the flag.
            Put["/inactivate"] = _ =>
            {
                string companyId = Request.Query["companyId"];
                string id = Request.Query["id"];

                var employee = _session.Load<Employee>(id);

                if (employee == null)
                {
                    var err = new ErrorResponse { Error = "Employee Not Found!" };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                if (employee.CompanyId != companyId)
                {
                    var err = new ErrorResponse { Error = "Company Mismatch!" };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                if (employee.IsInactive)
                {
                    var err = new ErrorResponse { Error = "Employee already inactive!" };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                employee.IsInactive = true;

                _session.Store(employee);
                _session.SaveChanges();
                
                return Response.AsJson(this.Map<EmployeeEditModel>(employee));
            };

            // A missing employee is not rejected. The delete command is still sent with the given
            // id, and only an existing employee from another company returns 400. Success is a
            // bare 200 with no body.
            Put["/delete"] = o =>
            {
                string companyId = Request.Query["companyId"];
                string id = Request.Query["id"];

                var employee = _session.Load<Employee>(id);

                if (employee != null && employee.CompanyId != companyId)
                {
                    var err = new ErrorResponse { Error = "Company Mismatch!" };
                    return Response.AsJson(err, HttpStatusCode.BadRequest);
                }

                simplyCQRS.Bus.Send(new EmployeeDeleteByIdCommand { Id = id });

                simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
                
                return HttpStatusCode.OK;
            };

            // Builds the CFSE code list. `Id` comes from `int.Parse` on the code string, so a
            // non-numeric code throws. The description is English when the application's
            // `LanguageId` equals `LanguageType.English` and Spanish otherwise.
            Get["/getCodesCFSE"] = o =>
            {
                var app = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
                var codesList = simplyCQRS.Bus.Query<List<CodesCFSE>>(new CodesCFSESearchAllQuery());

                var cfseCodesModel = new List<EmployeeCategoryCFSEModel>();

                codesList.ForEach(x => cfseCodesModel.Add(new EmployeeCategoryCFSEModel()
                {
                    Id = int.Parse(x.Code),
                    Code = x.Code,
                    Description = app.SystemSetup.Preferences.LanguageId == (int)LanguageType.English ? x.English : x.Spanish,
                }));

                // Sorts by the string `Code`, not the parsed `Id`, so "10" comes before "9".
                return (from x in cfseCodesModel
                        orderby x.Code
                        select x).ToList();
            };

            // Counts the days from the birth date to December 31 of the application year and
            // divides by 365.25 to get years. For year "2020" and birth date 1995-06-15 that is
            // about 9331 days, or 25.5 years, which is under 27, so `IsValidAge` is set true.
            Put["/validEmployeeAge"] = o =>
            {
                var model = this.Bind<EmployeeEditModel>();

                var app = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());

                // `DateTime.Parse` throws when `BirthDate` is null or cannot be parsed, and
                // `int.Parse` below does the same for a bad `app.Year`.
                DateTime birthDate = DateTime.Parse(model.BirthDate);

                var yearTerm = (new DateTime(int.Parse(app.Year), 12, 31) - birthDate).Days / 365.25;
                // Only sets the flag to true; otherwise the `IsValidAge` value from the request is
                // returned unchanged.
                if (yearTerm < 27)
                {
                    model.IsValidAge = true;
                }

                return Response.AsJson(model);
            };
        }
    }
}
