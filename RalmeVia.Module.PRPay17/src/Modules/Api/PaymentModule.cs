/*
 * Serves payment records over HTTP under a route base taken from configuration. Each route turns
 * the request into queries, commands or sagas sent through the simplyCQRS Bus, then maps the
 * resulting entities to view models. Listing runs a search saga that returns one page of payments
 * plus a total. Reading, creating and updating reject a payment whose contractor differs from the
 * contractorId in the query string. Create and delete run a wait-for-indexes saga after sending
 * their command, update does not, and failures come back as JSON ErrorResponse bodies with status
 * 400.
 */
namespace RalmeVia.Module.PRPay17.Modules.Api
{
    using RalmeVia.Config;
    using RalmeVia.Module.PRPay17.CQRS.Commands;
    using RalmeVia.Module.PRPay17.CQRS.Queries;
    using RalmeVia.Module.PRPay17.CQRS.Sagas;
    using RalmeVia.Module.PRPay17.Data.Entities;
    using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
    using RalmeVia.Module.PRPay17.Data.Enums;
    using RalmeVia.Module.PRPay17.Data.Sagas;
    using RalmeVia.Module.PRPay17.Models;
    using RalmeVia.Module.PRPay17.Models.Infrastructure;
    using Nancy;
    using Nancy.ModelBinding;
    using Nancy.Responses.Negotiation;
    using simplyCQRS;
    using System;
    using System.Collections.Generic;

    public class PaymentModule :
        NancyModule
    {
        private ModuleConfig _config;

        public PaymentModule() 
            :
            base(RoutesConfig.Instance.ApiPayment)
        {
            // Configuration is looked up by the assembly that contains this module type.
            _config = ModuleConfig.GetModuleConfig(GetType().Assembly);
            #region Payments

            // Paging settings come from the request body, bound to PagingModel, while the company
            // and contractor filters come from the query string.
            Put["/getList"] = _ =>
            {
                string contractorId = Request.Query["contractorId"];
                string companyId = Request.Query["companyId"];

                // bypassSave is optional and defaults to false. When present it is parsed by
                // Convert.ToBoolean, so "true" or "False" work but "1" or "yes" throw a
                // FormatException.
                bool byPassSavingParameters = Request.Query.bypassSave.HasValue
                                              ? Convert.ToBoolean(Request.Query.bypassSave.ToString())
                                              : false;

                SuccessResponse<PaymentListModel, long> collection = SearchPayments(this.Bind<PagingModel>(), companyId, contractorId, byPassSavingParameters);
                // Negotiation lets a client that asks for HTML get the "index" view, while other
                // clients get the collection serialized.
                return this
                    .Negotiate
                    .WithView("index")
                    .WithModel(collection);
            };

            // Builds an unsaved payment template for the informative type named in the route.
            // Nothing is stored.
            Get["/new/{informativeType}"] = o =>
            {
                Application app = Bus.Query<Application>(new ApplicationQuery());
                string informativeType = o.informativeType.ToString();
                string contractorId = Request.Query["contractorId"];

                Payment payment = new Payment()
                {
                    ContractorId = contractorId,
                    PayDate = DateTime.Parse(app.Year + "-12-31")
                };

                InformativeType newType;
                // TryParse is case-sensitive here and also accepts numeric strings. For example,
                // "99" parses to an undefined enum value and lands in the default case below.
                if (Enum.TryParse(informativeType, out newType))
                {
                    payment.InformativeTypeId = newType;
                    switch (newType)
                    {
                        case InformativeType.I480_6AB:
                            payment.Informative = new I480_6AB();
                            break;

                        case InformativeType.I480_6C:
                            payment.Informative = new I480_6C();
                            break;

                        case InformativeType.I480_6D:
                            payment.Informative = new I480_6D();
                            break;

                        case InformativeType.I480_7:
                            payment.Informative = new I480_7();
                            break;

                        case InformativeType.I480_7A:
                            payment.Informative = new I480_7A();
                            break;

                        // Two types get preset fields: 7B starts as prepared for the beneficiary,
                        // and 7D starts with an individual entity type.
                        case InformativeType.I480_7B:
                            payment.Informative = new I480_7B()
                            {
                                PreparedForId = PreparedFor.Beneficiary
                            };
                            break;

                        case InformativeType.I480_7C:
                            payment.Informative = new I480_7C();
                            break;

                        case InformativeType.I480_7D:
                            payment.Informative = new I480_7D()
                            {
                                TypeId = EntityType.Individual
                            };
                            break;

                        // Reached by numeric or defined enum values that have no informative class
                        // in this switch, giving the same 400 as an unparsable name.
                        default:
                            return this.Response.AsJson(new ErrorResponse()
                            {
                                Error = "Error parsing Informative Type",
                                Exception = ""
                            }, HttpStatusCode.BadRequest);
                    }

                    PaymentNewModel model = this.Map<Payment, PaymentNewModel>(payment);
                    // The pay date is cleared on the model after mapping, so the year-end default
                    // stays on the entity and is not sent to the client.
                    model.PayDate = null;

                    return Response.AsJson(new SuccessResponse()
                    {
                        Exist = true,
                        Data = model,
                    }, HttpStatusCode.OK);
                }
                else
                {
                    return this.Response.AsJson(new ErrorResponse()
                    {
                        Error = "Error parsing Informative Type",
                        Exception = ""
                    }, HttpStatusCode.BadRequest);
                }
            };

            Get["/"] = _ =>
            {
                string contractorId = Request.Query["contractorId"];
                // Looks up the payment by the paymentId query value. A null result is handled just
                // below.
                Payment payment = Bus.Query<Payment>(new PaymentQuery()
                {
                    Id = Request.Query["paymentId"]
                });

                if (payment == null)
                {
                    return this.Response.AsJson(new ErrorResponse()
                    {
                        Error = "Payment Do Not Exist!",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }

                // Plain string comparison. A request without contractorId (null) is rejected
                // unless the stored ContractorId is also null.
                if (contractorId != payment.ContractorId)
                {
                    return this.Response.AsJson(new ErrorResponse()
                    {
                        Error = "Contractor Id Mismatch!",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }

                return this.Response.AsJson(this.Map<PaymentEditModel>(payment), HttpStatusCode.OK);
            };

            Post["/"] = _ =>
            {
                PaymentNewModel postData = this.Bind<PaymentNewModel>();

                // The contractor is resolved from the query string, not from the posted body.
                Contractor contractor = Bus.Query<Contractor>(new ContractorQuery()
                {
                    ContractorId = Request.Query["contractorId"]
                });

                if (contractor == null)
                {
                    return this.Response.AsJson(new ErrorResponse()
                    {
                        Error = "Contractor do not exist!",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }

                // The company always comes from the contractor record, overwriting any CompanyId
                // the client posted.
                postData.CompanyId = contractor.CompanyId;
                var payment = this.Map<Payment>(postData);

                // Compares the looked-up contractor with the ContractorId that the posted body
                // mapped onto the payment. This stops a body from attaching the payment to a
                // contractor other than the one in the query.
                if (contractor.Id != payment.ContractorId)
                {
                    return this.Response.AsJson(new ErrorResponse()
                    {
                        Error = "Contractor Id Mismatch!",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }

                Bus.Send(new PaymentSaveCommand() { Payment = payment });
                // Bus.Execute returns only after this saga finishes, so the response is sent after
                // the wait step that follows the save.
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return this.Response.AsJson(this.Map<PaymentEditModel>(payment), HttpStatusCode.OK);
            };

            Put["/"] = _ =>
            {
                PaymentEditModel putData = this.Bind<PaymentEditModel>();

                // Both lookups run before any check, so a missing payment is reported first even
                // when the contractor is also missing.
                Payment payment = Bus.Query<Payment>(new PaymentQuery()
                {
                    Id = Request.Query["paymentId"]
                });

                Contractor contractor = Bus.Query<Contractor>(new ContractorQuery()
                {
                    ContractorId = Request.Query["contractorId"]
                });

                if (payment == null)
                {
                    return this.Response.AsJson(new ErrorResponse()
                    {
                        Error = "Payment Do Not Exist!",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }

                if (contractor == null)
                {
                    return this.Response.AsJson(new ErrorResponse()
                    {
                        Error = "Contractor Do Not Exist!",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }

                if (contractor.Id != payment.ContractorId)
                {
                    return this.Response.AsJson(new ErrorResponse()
                    {
                        Error = "Contractor Id Mismatch",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }

                // Maps the edit model onto the entity that was already loaded, instead of building
                // a new one, and keeps the result as the payment to save.
                payment = this.Map(putData, payment);

                // Unlike create and delete, no wait-for-indexes saga runs after this save, so the
                // reply can come back before that step.
                Bus.Send(new PaymentSaveCommand() { Payment = payment });

                return this.Response.AsJson(this.Map<PaymentEditModel>(payment), HttpStatusCode.OK);
            };

            // Deletion checks neither existence nor contractor ownership, and it returns 200 once
            // the command is sent and the wait saga completes.
            Delete["/"] = _ =>
            {
                string paymentId = Request.Query["paymentId"];

                Bus.Send(new PaymentDeleteCommand() { Id = paymentId });
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return HttpStatusCode.OK;
            };

            #endregion Payments
        }

        /// <summary>
        /// Delegates filtering and paging to PaymentSearchSaga and wraps its result in the list
        /// response shape used by the getList route.
        /// </summary>
        private SuccessResponse<PaymentListModel, long> SearchPayments(
            PagingModel model,
            string companyId,
            string contractorId,
            bool bypassSavingParameters = false)
        {
            // BypassSavingParameters is handed to the saga unchanged. Its default of false matches
            // the route's default when bypassSave is absent.
            PaymentSearchSagaResult result = Bus.Execute<PaymentSearchSagaResult>(new PaymentSearchSaga()
            {
                PagingModel = model,
                CompanyId = companyId,
                ContractorId = contractorId,
                BypassSavingParameters = bypassSavingParameters,
            });

            // Extra carries the saga's total count so clients can page. PageSize and Status are
            // echoed back from the incoming PagingModel rather than computed.
            return new SuccessResponse<PaymentListModel, long>()
            {
                Exist = true,
                Collection = this.Map<IList<Payment>, IList<PaymentListModel>>(result.Payments),
                Extra = result.Total,
                PageSize = model.pageSize,
                Status = model.status
            };
        }
    }
}
