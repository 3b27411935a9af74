/*
 * Serves HTTP endpoints under the route base from RoutesConfig that list, create, read, update,
 * delete and convert payments. Each handler takes ids from the query string, binds the body into a
 * model where needed, and reaches data only through Bus queries, commands and sagas. this.Map
 * converts between entities and view models in both directions. Before a write, handlers check
 * that the payment or contractor exists and that the payment's contractor matches the given one.
 * Create, delete and bulk conversion then execute WaitForNonStaleIndexesSaga before answering; the
 * update handler does not.
 */
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Module.PRPay22.Models.Payment;
using simplyCQRS;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
	public class PaymentModule : NancyModule
	{
		private ModuleConfig _config;

		/// <summary>
		/// Runs the search saga with the paging model and ids, then wraps the saga's page of
		/// payments with its total count in Extra. The page size and status are echoed from the
		/// request. Exist is set to true even when the collection is empty.
		/// </summary>
		private SuccessResponse<PaymentListModel, long> SearchPayments(PagingModel model, string companyId, string contractorId, bool bypassSavingParameters = false)
		{
			var queryResult = Bus.Execute<PaymentSearchSagaResult>(new PaymentSearchSaga
			{
				PagingModel = model,
				CompanyId = companyId,
				ContractorId = contractorId,
				BypassSavingParameters = bypassSavingParameters
			});

			return new SuccessResponse<PaymentListModel, long>
			{
				Exist = true,
				Collection = this.Map<IList<Payment>, IList<PaymentListModel>>(queryResult.Payments),
				Extra = queryResult.Total,
				PageSize = model.pageSize,
				Status = model.status,
			};
		}

		/// <summary>
		/// Only registers the route handlers; each lambda runs once per matching request.
		/// </summary>
		public PaymentModule() : base(RoutesConfig.Instance.ApiPayment)
		{
			_config = ModuleConfig.GetModuleConfig(GetType().Assembly);

			Put["/getList"] = _ =>
			{
				var contractorId = (string)Request.Query["contractorId"];
				var companyId = (string)Request.Query["companyId"];

				// If bypassSave is absent, it defaults to false. If present, Convert.ToBoolean
				// accepts only "true" or "false", ignoring case and surrounding spaces; any other
				// text throws a FormatException.
				bool bypassSave = Request.Query["bypassSave"].HasValue ? Convert.ToBoolean(Request.Query["bypassSave"].ToString()) : false;

				var searchResult = SearchPayments(this.Bind<PagingModel>(), companyId, contractorId, bypassSave);

				// Negotiate picks the format from the request: the "index" view for HTML clients,
				// or the serialized searchResult otherwise.
				return Negotiate.WithView("index")
					.WithModel(searchResult);
			};

			Get["/new/{informativeType}"] = o =>
			{
				var application = Bus.Query<Application>(new ApplicationQuery());

				string informativeType = o.informativeType.ToString();
				var contractorId = (string)Request.Query["contractorId"];

				// The entity starts with the last day of the application's year as its pay date;
				// the returned model has it cleared below.
				var payment = new Payment
				{
					ContractorId = contractorId,
					PayDate = DateTime.Parse(application.Year + "-12-31")
				};

				InformativeType informativeTypeEnum;

				// Enum.TryParse is case-sensitive and also accepts numeric strings. A number that
				// matches no enum member still parses, so it falls through to the default branch.
				if (Enum.TryParse(informativeType, out informativeTypeEnum))
				{
					payment.InformativeTypeId = informativeTypeEnum;

					switch (informativeTypeEnum)
					{
						case InformativeType.I480_6AB:
							payment.Informative = new I480_6AB();
							break;

						case InformativeType.I480_6A:
							payment.Informative = new I480_6A();
							break;

						case InformativeType.I480_6B:
							payment.Informative = new I480_6B();
							break;

						case InformativeType.I480_6C:
							payment.Informative = new I480_6C();
							break;

						case InformativeType.I480_6D:
							payment.Informative = new I480_6D();
							break;

						case InformativeType.I480_6E:
							payment.Informative = new I480_6E();
							break;

						case InformativeType.I480_6G:
							payment.Informative = new I480_6G();
							break;

						case InformativeType.I480_6SP:
							payment.Informative = new I480_6SP();
							break;

						case InformativeType.I480_7:
							payment.Informative = new I480_7();
							break;

						case InformativeType.I480_7A:
							payment.Informative = new I480_7A();
							break;

						case InformativeType.I480_7B:
							// The 7B form starts with Beneficiary preselected.
							payment.Informative = new I480_7B { PreparedForId = PreparedFor.Beneficiary };
							break;

						case InformativeType.I480_7C:
							payment.Informative = new I480_7C();
							break;

						case InformativeType.I480_7D:
							// TypeId becomes the first letter of the member name: "Individual"[0]
							// gives "I".
							payment.Informative = new I480_7D { TypeId = EntityType.Individual.ToString()[0].ToString() };
							break;

						case InformativeType.I480_7E:
							payment.Informative = new I480_7E();
							break;

						case InformativeType.I480_7F:
							payment.Informative = new I480_7F();
							break;
						  
						case InformativeType.I480_7G:
							payment.Informative = new I480_7G();
							break;
							
						// Reached by enum values that have no case above, including undefined
						// numbers that TryParse accepted.
						default:
							return Response.AsJson(new ErrorResponse
							{
								Error = "Error parsing Informative Type",
								Exception = ""
							}, HttpStatusCode.BadRequest);
					}

					var paymentEditModel = this.Map<Payment, PaymentNewModel>(payment);

					// Clearing happens on the mapped model only, so the client receives no pay
					// date.
					paymentEditModel.PayDate = null;

					return Response.AsJson(new SuccessResponse
					{
						Exist = true,
						Data = paymentEditModel
					}, HttpStatusCode.OK);
				}
				else
				{
					return Response.AsJson(new ErrorResponse
					{
						Error = "Error parsing Informative Type",
						Exception = ""
					}, HttpStatusCode.BadRequest);
				}
			};

			Get["/"] = _ =>
			{
				var contractorId = (string)Request.Query["contractorId"];
				var paymentId = (string)Request.Query["paymentId"];

				var getPayment = new PaymentQuery();
				getPayment.Id = paymentId;

				var payment = Bus.Query<Payment>(getPayment);

				if (payment == null)
				{
					return Response.AsJson<ErrorResponse>(new ErrorResponse
					{
						Error = "Payment Do Not Exist!"
					},
						HttpStatusCode.BadRequest);
				}

				// This is an ordinal string comparison. A missing contractorId query value is
				// null, which matches only a payment whose ContractorId is also null.
				if (contractorId != payment.ContractorId)
				{
					return Response.AsJson<ErrorResponse>(new ErrorResponse
						{
							Error = "Contractor Id Mismatch!"
						},
						HttpStatusCode.BadRequest);
				}

				return Response.AsJson<PaymentEditModel>(this.Map<PaymentEditModel>(payment), HttpStatusCode.OK);
			};

			Post["/"] = _ =>
			{
				// The contractor comes from the query string, while the payment's ContractorId
				// comes from the body. The check below requires the two to agree.
				var createModel = this.Bind<PaymentNewModel>();

				var contractorQuery = new ContractorQuery { ContractorId = (string)Request.Query["contractorId"] };
				var contractor = Bus.Query<Contractor>(contractorQuery);

				if (contractor == null)
				{
					return Response.AsJson<ErrorResponse>(new ErrorResponse
					{
						Error = "Contractor do not exist!"
					},
						HttpStatusCode.BadRequest);
				}

				// CompanyId always comes from the stored contractor, replacing any value sent in
				// the body.
				createModel.CompanyId = contractor.CompanyId;

				var payment = this.Map<Payment>(createModel);

				if (contractor.Id != payment.ContractorId)
				{
					return Response.AsJson<ErrorResponse>(new ErrorResponse
						{
							Error = "Contractor Id Mismatch!"
						},
						HttpStatusCode.BadRequest);
				}

				Bus.Send(new PaymentSaveCommand { Payment = payment });
				Bus.Execute(new WaitForNonStaleIndexesSaga());

				return Response.AsJson<PaymentEditModel>(this.Map<PaymentEditModel>(payment), HttpStatusCode.OK);
			};

			Put["/"] = _ =>
			{
				// Both lookups run before either null check, so both queries run even when the
				// payment is missing.
				var putModel = this.Bind<PaymentEditModel>();

				var paymentQuery = new PaymentQuery { Id = (string)Request.Query["paymentId"] };
				var payment = Bus.Query<Payment>(paymentQuery);

				var contractorQuery = new ContractorQuery { ContractorId = (string)Request.Query["contractorId"] };
				var contractor = Bus.Query<Contractor>(contractorQuery);

				if (payment == null)
				{
					return Response.AsJson<ErrorResponse>(new ErrorResponse
					{
						Error = "Payment Do Not Exist!"
					},
						HttpStatusCode.BadRequest);
				}

				if (contractor == null)
				{
					return Response.AsJson<ErrorResponse>(new ErrorResponse
					{
						Error = "Contractor Do Not Exist!"
					},
						HttpStatusCode.BadRequest);
				}

				// The match uses the stored payment's ContractorId, checked before the body is
				// applied. The ownership check therefore does not depend on what the client sends.
				if (contractor.Id != payment.ContractorId)
				{
					return Response.AsJson<ErrorResponse>(new ErrorResponse
						{
							Error = "Contractor Id Mismatch"
						},
						HttpStatusCode.BadRequest);
				}

				// Maps the bound model onto the loaded entity instance instead of creating a new
				// Payment.
				payment = this.Map<PaymentEditModel, Payment>(putModel, payment);

				Bus.Send(new PaymentSaveCommand { Payment = payment });

				return Response.AsJson<PaymentEditModel>(this.Map<PaymentEditModel>(payment), HttpStatusCode.OK);
			};

			Delete["/"] = _ =>
			{
				var paymentId = (string)Request.Query["paymentId"];

				// Sends the delete for the given id and, once the wait saga returns, answers with
				// a bare 200 and no body.
				Bus.Send(new PaymentDeleteCommand { Id = paymentId });
				Bus.Execute(new WaitForNonStaleIndexesSaga());

				return HttpStatusCode.OK;
			};
			
			Post["/convertPayments"] = _ =>
			{
				var companyId = (string)Request.Query["companyId"];

				// Error values here are key-style strings, unlike the sentences used by the other
				// handlers.
				var company = Bus.Query<Company>(new CompanyQuery { CompanyId = companyId });
				if (company == null)
				{
					return Response.AsJson<ErrorResponse>(new ErrorResponse
						{
							Error = "UI_Global_CompanyDoesntExist"
						},
						HttpStatusCode.BadRequest);
				}

				var paymentsFromCompanyIdQuery = new PaymentsFromCompanyIdQuery
				{
					CompanyId = company.Id,
					InformativeTypeId = InformativeType.I480_6AB
				};

				// Only the company's I480_6AB payments are read as conversion input.
				var oldList = Bus.Query<List<Payment>>(paymentsFromCompanyIdQuery);

				// A company with no such payments gets a 400.
				if (oldList.Count == 0)
				{
					return Response.AsJson<ErrorResponse>(new ErrorResponse
						{
							Error = "UI_Global_NoPaymentFound"
						},
						HttpStatusCode.BadRequest);
				}

				//Make a list of new Payments
				var newPayments = PaymentsTool.GenerateNewPaymentEntity(oldList);

				if (newPayments.Count <= 0)
				{
					// When nothing is generated, the reply is [0, 0] and does not report how many
					// source payments were read.
					return Response.AsJson<List<int>>(new List<int> { 0, 0 }, HttpStatusCode.OK);
				}

				//Save the list of new Payments
				Bus.Send(new PaymentBulkInsertCommand
				{
					Payments = newPayments
				});
				// Runs after the bulk insert, so the counts are returned only once the saga
				// completes.
				Bus.Execute(new WaitForNonStaleIndexesSaga());
				
				// The reply is [source count, generated count]. For example, three payments read
				// that yield three new ones give [3, 3].
				return Response.AsJson<List<int>>(new List<int> { oldList.Count, newPayments.Count }, HttpStatusCode.OK);
			};
		}
	}
}
