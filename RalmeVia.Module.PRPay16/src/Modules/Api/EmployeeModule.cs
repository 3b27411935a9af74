/*
 * Exposes a Nancy REST API for a company's employees. The company id comes from the route's `id`
 * parameter, and the employee id from `eid`. Listing and single-employee reads go either through
 * the bus (`simplyCQRS.Bus`) or straight to the RavenDB session through the `Employee_Search`
 * index. Create, update, activate and inactivate write through the injected session and call
 * `SaveChanges`, while delete sends a command on the bus. Each route maps entities to view models
 * with `Map` and answers with JSON, except `/getList`, which negotiates the `index` view.
 */
namespace RalmeVia.Module.PRPay16.Modules.Api
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Nancy;
	using Nancy.ModelBinding;

	using Raven.Client;
	using Raven.Client.Linq;

	using RalmeVia.Config;
	using RalmeVia.Module.PRPay16.CQRS.Commands;
	using RalmeVia.Module.PRPay16.CQRS.Queries;
	using RalmeVia.Module.PRPay16.Data.Entities;
	using RalmeVia.Module.PRPay16.Data.Indexes;
    using RalmeVia.Module.PRPay16.CQRS.Sagas;

	using RalmeVia.Module.PRPay16.Models;
	using RalmeVia.Module.PRPay16.Models.Infrastructure;

	public class EmployeeModule : NancyModule
	{
		/// <summary>
		/// RavenDB session injected through the constructor and shared by every route handler in
		/// this module for loads, index queries and saves.
		/// </summary>
		private readonly IDocumentSession _session;

		/// <summary>
		/// Runs `EmployeeSearchSaga` on the bus with the company's document id and the caller's
		/// paging model. It wraps the mapped page in a response whose `Extra` holds the saga's
		/// total count, and copies page size and status back from the request so the client can
		/// render paging.
		/// </summary>
		SuccessResponse<EmployeeEditModel, int> SearchEmployees(PagingModel model, long companyId)
		{
			var queryResult = simplyCQRS.Bus.Execute<EmployeeSearchSagaResult>(new EmployeeSearchSaga 
			{
				PagingModel = model,
				CompanyId = string.Format("companies/{0}", companyId)
			});

			var response = new SuccessResponse<EmployeeEditModel, int>()
				{
					Exist = true,
					Collection = this.Map<IList<EmployeeEditModel>>(queryResult.Employees),
					Extra = queryResult.Total,
					PageSize = model.pageSize,
					Status = model.status
				};

			return response;
		}

		public EmployeeModule(IDocumentSession session)
			: base(RoutesConfig.Instance.ApiEmployee)
		{
			this._session = session;

			Put["/getList"] = o =>
				{
					// The company id is read from the route and converted through a string, so a
					// non-numeric value throws here.
					long id = Convert.ToInt64((Convert.ToString(o.id)));
					var model = this.Bind<PagingModel>();

					SuccessResponse<EmployeeEditModel, int> response = SearchEmployees(model, id);

					return Negotiate
						.WithView("index")
						.WithModel(response);
				};

			Put["/getAllList"] = o =>
				{
					// Whatever sorting or paging the client asks for, the index query below
					// filters to active employees of this company and orders by last name.
					long id = Convert.ToInt64((Convert.ToString(o.id)));
					var model = this.Bind<PagingModel>();

                    //*-- Get listing to all records.
                    model.orderBy = string.IsNullOrEmpty(model.orderBy) ? "SSN" : model.orderBy;
                    model.pageSize = 1024;

					RavenQueryStatistics statistics;
					IRavenQueryable<Data.Indexes.Employee_Search.Result> query = 
						this._session.Query<Data.Indexes.Employee_Search.Result, Employee_Search>()
							.Where(x => x.CompanyId == string.Format("companies/{0}", id)
								&& !x.IsInactive)
								.Statistics(out statistics)
								.OrderBy(x => x.LastName);

					List<Employee> list = new List<Employee>();
					// Streams the query results document by document and collects every matching
					// employee into one list.
					using (IEnumerator<StreamResult<Employee>> enumerator = this._session.Advanced.Stream(query.As<Employee>()))
					{
						while (enumerator.MoveNext())
						{
							list.Add(enumerator.Current.Document);
						}
					}

					var response = new SuccessResponse<EmployeeEditModel, int>()
					{
						Exist = true,
						Collection = this.Map<IList<EmployeeEditModel>>(list).ToList(),
						Extra = statistics.TotalResults
					};

					return this.Response.AsJson(response, HttpStatusCode.OK);
				};

			Put["/getAll"] = o =>
				{
					var model = this.Bind<PagingModel>();

					// The company id is passed as the raw route string, without the `companies/`
					// prefix used elsewhere in this module.
					EmployeesAllFromCompanyIdQuery queryAll = new EmployeesAllFromCompanyIdQuery { CompanyId = Convert.ToString(o.id) };
					// Whether inactive employees are included is taken from the bound body.
					// Sorting by last name happens in memory after the query returns.
					queryAll.IncludeInactives = model.includeInactives;
					var result = simplyCQRS.Bus.Query<EmployeesAllFromCompanyIdQueryResult>(queryAll);
					var employees = result.Employees.OrderBy(x => x.LastName);

					var response = new SuccessResponse<EmployeeEditModel, int>()
					{
						Exist = true,
						Collection = this.Map<IList<EmployeeEditModel>>(employees).ToList()
					};

					return this.Response.AsJson(response, HttpStatusCode.OK);
				};

			Get["/{eid}"] = o =>
				{
					long id = Convert.ToInt64((Convert.ToString(o.eid)));
					var query = new EmployeeQuery { EmployeeId = id };
					var employee = simplyCQRS.Bus.Query<Employee>(query);

					// The company check runs only when an employee was found. For example,
					// employee 7 stored with `companies/5` but requested under company 3 gets a
					// 400.
					if (employee != null && employee.CompanyId != string.Format("companies/{0}", Convert.ToString(o.id)))
					{
						return this.Response.AsJson(new ErrorResponse() { Error = "Company Mismatch!" }, HttpStatusCode.BadRequest);
					}

					if (employee == null)
					{
						// An unknown employee id returns a blank employee with `IsRegular` set,
						// still with status 200, which the client can use as a template for a new
						// record.
						employee = new Employee { IsRegular = true };
					}

					return this.Response.AsJson(this.Map<EmployeeEditModel>(employee), HttpStatusCode.OK);
				};

			Get["/{ssn}/SSN"] = o =>
			{
				string ssn = (string)o.ssn;
				//       We will load the employee even on other companies.
				RavenQueryStatistics statistics;
				// Unlike `/SSN/{ssn}` below, this lookup maps to `EmployeeNewModel`. It returns
				// the first match by SSN, or `Exist` false when there is none.
				Employee _employee = this._session.Query<Employee_Search.Result, Employee_Search>()
					.Where(x => x.SSN == ssn)
					.Statistics(out statistics).As<Employee>().FirstOrDefault();

				if (_employee != null)
				{
					return this.Response.AsJson(new SuccessResponse()
					{
						Exist = true,
						Data = this.Map<EmployeeNewModel>(_employee)
					}, HttpStatusCode.OK);
				}
				else
				{
					return this.Response.AsJson(new SuccessResponse()
					{
						Exist = false,
						Data = null
					}, HttpStatusCode.OK);
				}
			};

			Get["/SSN/{ssn}"] = o =>
			{
				long id = Convert.ToInt64((Convert.ToString(o.id)));
				string ssn = (string)o.ssn;

				RavenQueryStatistics statistics;
				// The lookup is scoped to this company by requiring both the company document id
				// and the SSN to match. Both outcomes answer 200, and the caller tells them apart
				// by `Exist`.
				Employee _employee = this._session.Query<Employee_Search.Result, Employee_Search>()
					.Where(x => x.CompanyId == string.Format("companies/{0}", id) && x.SSN == ssn)
					.Statistics(out statistics).As<Employee>().FirstOrDefault();

				if (_employee != null)
				{
					return this.Response.AsJson(new SuccessResponse()
					{
						Exist = true,
						Data = this.Map<EmployeeEditModel>(_employee)
					}, HttpStatusCode.OK);
				}
				else
				{
					return this.Response.AsJson(new SuccessResponse()
					{
						Exist = false,
						Data = null
					}, HttpStatusCode.OK);
				}
			};

			Post["/"] = o =>
				{
					long id = Convert.ToInt64((Convert.ToString(o.id)));
					var model = this.Bind<EmployeeNewModel>();
					// The company is loaded by its numeric id. Its string `Id` is then compared
					// with the `CompanyId` the mapped body carries, so the body must name the same
					// company as the route.
					Company company = this._session.Load<Company>(id);

					if (company == null)
					{
						return this.Response.AsJson(new ErrorResponse() { Error = "Company do not exist!" }, HttpStatusCode.BadRequest);
					}

					var employee = this.Map<Employee>(model);
					if (company.Id != employee.CompanyId)
					{
						return this.Response.AsJson(new ErrorResponse() { Error = "Company Id Mismatch" }, HttpStatusCode.BadRequest);
					}

					this._session.Store(employee);
					this._session.SaveChanges();

                    // After the save, the bus runs the wait-for-non-stale-indexes saga against the
                    // session's document store before the response is built.
                    simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

					return this.Response.AsJson(this.Map<EmployeeEditModel>(employee), HttpStatusCode.OK);
				};

			Put["/{eid}"] = o =>
				{
					long id = Convert.ToInt64((Convert.ToString(o.id)));
					long eid = Convert.ToInt64((Convert.ToString(o.eid)));
					var dataModel = this.Bind<EmployeeEditModel>();
					// The employee is checked for null first and gets its own error. A missing
					// company and an employee from another company both produce the same mismatch
					// error.
					Employee employee = this._session.Load<Employee>(eid);
					Company company = this._session.Load<Company>(id);

					if (employee == null)
					{
						return this.Response.AsJson(new ErrorResponse() { Error = "Employee Do Not Exist!" }, HttpStatusCode.BadRequest);
					}

					if (company == null || company.Id != employee.CompanyId)
					{
						return this.Response.AsJson(new ErrorResponse() { Error = "Company Id Mismatch" }, HttpStatusCode.BadRequest);
					}
					
					// The bound edit model is mapped onto the loaded entity, overwriting its
					// fields before the entity is stored and saved.
					employee = this.Map<EmployeeEditModel, Employee>(dataModel, employee);
					this._session.Store(employee);
					this._session.SaveChanges();

					return this.Response.AsJson(this.Map<EmployeeEditModel>(employee), HttpStatusCode.OK);
				};

			Put["/{eid}/activate"] = o =>
			{
				long id = Convert.ToInt64((Convert.ToString(o.id)));
				long eid = Convert.ToInt64((Convert.ToString(o.eid)));
				Employee employee = this._session.Load<Employee>(eid);

				if (employee == null)
				{
					return this.Response.AsJson(new ErrorResponse() { Error = "Employee Not Found!" }, HttpStatusCode.BadRequest);
				}

				// The company is compared by the numeric part of the document id. For example,
				// `companies/12` splits to `12`, which matches route id 12.
				if (employee.CompanyId.Split('/')[1] != id.ToString())
				{
					return this.Response.AsJson(new ErrorResponse() { Error = "Company Mismatch!" }, HttpStatusCode.BadRequest);
				}

				// Activating an employee that is already active is rejected with a 400, so
				// repeating the call does not save anything.
				if (employee.IsInactive == false)
				{
					return this.Response.AsJson(new ErrorResponse() { Error = "Employee already active!" }, HttpStatusCode.BadRequest);
				}

				employee.IsInactive = false;
				this._session.Store(employee);
				this._session.SaveChanges();

				return this.Response.AsJson(this.Map<EmployeeEditModel>(employee), HttpStatusCode.OK);
			};

			Put["/{eid}/inactivate"] = o =>
			{
				long id = Convert.ToInt64((Convert.ToString(o.id)));
				long eid = Convert.ToInt64((Convert.ToString(o.eid)));
				Employee employee = this._session.Load<Employee>(eid);

				if (employee == null)
				{
					return this.Response.AsJson(new ErrorResponse() { Error = "Employee Not Found!" }, HttpStatusCode.BadRequest);
				}
				
				if (employee.CompanyId.Split('/')[1] != id.ToString())
				{
					return this.Response.AsJson(new ErrorResponse() { Error = "Company Mismatch!" }, HttpStatusCode.BadRequest);
				}

				// Same rule as activate, reversed: an employee that is already inactive is
				// rejected with a 400 before anything is saved.
				if (employee.IsInactive == true)
				{
				return this.Response.AsJson(new ErrorResponse() { Error = "Employee already inactive!" }, HttpStatusCode.BadRequest);
				}

				employee.IsInactive = true;
				this._session.Store(employee);
				this._session.SaveChanges();

				return this.Response.AsJson(this.Map<EmployeeEditModel>(employee), HttpStatusCode.OK);
			};

			Put["/{eid}/delete"] = o =>
				{
					long id = Convert.ToInt64((Convert.ToString(o.id)));
					long eid = Convert.ToInt64((Convert.ToString(o.eid)));
					Employee employee = this._session.Load<Employee>(eid);

					if (employee != null && employee.CompanyId != string.Format("companies/{0}", id))
					{
						return this.Response.AsJson(new ErrorResponse() { Error = "Company Mismatch!" }, HttpStatusCode.BadRequest);
					}

					// Deletion goes through a bus command rather than the session. The handler
					// then waits on the indexes and returns a bare 200 with no body.
					simplyCQRS.Bus.Send(new EmployeeDeleteByIdCommand() { Id = eid });

                    simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

					return HttpStatusCode.OK;
				};

			Get["/getCodesCFSE"] = o => {
				var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
				// The system language preference picks each description: `LanguageId` 1 gives
				// `English`, and any other value gives `Spanish`.
				var employeeCategoryCFSE = simplyCQRS.Bus.Query<List<CodesCFSE>>(new CodesCFSESearchAllQuery());

				List<EmployeeCategoryCFSEModel> cfseCodesModel = new List<EmployeeCategoryCFSEModel>();

				employeeCategoryCFSE.ForEach(x => cfseCodesModel.Add(new EmployeeCategoryCFSEModel
				{
					Id = int.Parse(x.Code),
					Code = x.Code,
					Description = application.SystemSetup.Preferences.LanguageId == 1 ? x.English : x.Spanish
				}));

				// Codes are sorted as strings, so `10` comes before `9`.
				return cfseCodesModel.OrderBy(x => x.Code).ToList();
			};
		}
	}
}
