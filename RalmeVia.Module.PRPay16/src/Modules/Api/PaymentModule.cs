/*
 * Exposes the payment REST API as a Nancy module, with routes registered under the base path from
 * RoutesConfig. Each handler reads numeric ids from the route values, queries or commands through
 * the simplyCQRS bus, and maps between Payment entities and the list, new and edit models. Stored
 * ids are strings such as "contractors/42", so handlers either build that form or split it apart
 * to compare with the numeric route id. Handlers that touch an existing payment check that it
 * belongs to the contractor in the `cid` route value before returning or changing it. The create
 * and delete handlers run a wait saga after sending their command, while the update handler does
 * not.
 */
using Nancy;
using Nancy.ModelBinding;
using Nancy.Validation;
using RalmeVia.Config;
using RalmeVia.Module.PRPay16.CQRS.Commands;
using RalmeVia.Module.PRPay16.CQRS.Queries;
using RalmeVia.Module.PRPay16.CQRS.Sagas;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Data.Enums;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Module.PRPay16.Models.Infrastructure;
using RalmeVia.Utils.Extensions;
using SC = simplyCQRS;
using System;
using System.Collections.Generic;
using EntityType = RalmeVia.Module.PRPay16.Data.Enums.EntityType;

namespace RalmeVia.Module.PRPay16.Modules.Api
{
    public class PaymentModule : NancyModule
    {
        /// <summary>
        /// Loaded once in the constructor from this module's assembly; only the calculate handler
        /// reads it, for SuiteYear.
        /// </summary>
        private ModuleConfig _config;

        /// <summary>
        /// Method to Search Payments
        /// </summary>
        /// <param name="model">Paging Model</param>
        /// <param name="companyId">Company Id</param>
        /// <param name="contractorId">Contractor Id</param>
        /// <param name="bypassSavingParameters">Bypass saving parameters</param>
        /// <returns>returns search result as json</returns>
        private SuccessResponse<PaymentListModel, long> SearchPayments(PagingModel model, long companyId, long contractorId, bool bypassSavingParameters = false)
        {
            // Converts the numeric ids into the prefixed string keys the saga receives, so
            // companyId 12 and contractorId 5 become "companies/12" and "contractors/5".
            var r = SC.Bus.Execute<PaymentSearchSagaResult>(new PaymentSearchSaga()
                                    {
                                        PagingModel = model,
                                        CompanyId = "companies/" + companyId,
                                        ContractorId = "contractors/" + contractorId,
                                        BypassSavingParameters = bypassSavingParameters
                                    }
                                 );

            // Exist is set to true even when the page is empty; Extra carries the saga's total
            // count, and pageSize and status are echoed from the incoming paging model.
            return new SuccessResponse<PaymentListModel, long>()
            {
                Exist = true,
                Collection = this.Map<IList<Payment>, IList<PaymentListModel>>(r.Payments),
                Extra = r.Total,
                PageSize = model.pageSize,
                Status = model.status
            };
        }

        /// <summary>
        /// Handlers are registered relative to RoutesConfig.Instance.ApiPayment. The config is read
        /// first because the calculate handler uses it.
        /// </summary>
        public PaymentModule() : base(RoutesConfig.Instance.ApiPayment)
        {
            _config = ModuleConfig.GetModuleConfig(this.GetType().Assembly);

            /// <summary>
            /// Method to Search Payments
            /// </summary>
            /// <returns>returns search result as json</returns>
            Put["/{companyId}/getList"] = _ =>
            {
                // Convert.ToInt64 throws a FormatException on a non-numeric value, so a malformed
                // id fails the request instead of producing a 400 response.
                long companyId = Convert.ToInt64(_.companyId.ToString());
                long contractorId = Convert.ToInt64(_.cid.ToString());
                // bypassSave is optional and defaults to false. When it is present,
                // Convert.ToBoolean accepts "true" or "false" in any case and throws on anything
                // else.
                bool bypassSave = Request.Query.bypassSave.HasValue ? Convert.ToBoolean(Request.Query.bypassSave.ToString()) : false;
                // The request body binds to a PagingModel. Negotiate renders the "index" view for
                // HTML clients and serializes the same result for other accepted media types.
                var result = SearchPayments(this.Bind<PagingModel>(), companyId, contractorId, bypassSave);
                return Negotiate.WithView("index").WithModel(result);
            };

            // Builds an unsaved payment template for the informative type named by iid and returns
            // it as a PaymentNewModel.
            Get["/{pid}/{iid}"] = _ =>
            {
                // The application record supplies the year for the default pay date, which is
                // built as the string "Y-12-31" for year Y and parsed by Convert.ToDateTime.
                Application application = SC.Bus.Query<Application>(new ApplicationQuery());
                string informativeId = _.iid.ToString();
                long contractorId = Convert.ToInt64(_.cid.ToString());
                Payment payment = new Payment()
                                    {
                                        ContractorId = "contractors/" + contractorId,
                                        PayDate = Convert.ToDateTime(application.Year + "-12-31")
                                    };

                InformativeType type;
                // Enum.TryParse is case-sensitive and also accepts numeric strings. A number with
                // no named member still parses, reaches the default branch, and returns 400, for
                // example iid "99".
                if (Enum.TryParse<InformativeType>(informativeId, out type))
                {
                    payment.InformativeTypeId = type;
                    // Each informative type gets its own Informative subclass. Only I480_7B and
                    // I480_7D get preset fields: PreparedFor.Beneficiary and
                    // EntityType.Individual.
                    switch (type)
                    {
                        case InformativeType.I480_6AB:
                            payment.Informative = new RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes.I480_6AB();
                            break;
                        case InformativeType.I480_6C:
                            payment.Informative = new RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes.I480_6C();
                            break;
                        case InformativeType.I480_6D:
                            payment.Informative = new RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes.I480_6D();
                            break;
                        case InformativeType.I480_7:
                            payment.Informative =new RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes.I480_7();
                            break;
                        case InformativeType.I480_7A:
                            payment.Informative = new RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes.I480_7A();
                            break;
                        case InformativeType.I480_7B:
                            payment.Informative = new RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes.I480_7B()
                                                {
                                                    PreparedForId = PreparedFor.Beneficiary
                                                };
                            break;
                        case InformativeType.I480_7C:
                            payment.Informative =
                                new RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes.I480_7C();
                            break;
                        case InformativeType.I480_7D:
                            payment.Informative = new RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes.I480_7D()
                                                {
                                                    TypeId = EntityType.Individual
                                                };
                            break;
                        default:
                            return Response.AsJson(new ErrorResponse
                                            {
                                                Error = "Error parsing Informative Type",
                                                Exception = ""
                                            },
                                        HttpStatusCode.BadRequest);
                    }
                    // The pay date set above is cleared after mapping, so the returned template
                    // has no PayDate.
                    PaymentNewModel newModel = this.Map<Payment, PaymentNewModel>(payment);
                    newModel.PayDate = null;
                    return Response.AsJson(new SuccessResponse
                                            {
                                                Exist = true,
                                                Data = newModel
                                            },
                                        HttpStatusCode.OK);
                }
                else
                {
                    // Reached for names that are not enum members, and returns the same error body
                    // as the default branch.
                    return Response.AsJson(new ErrorResponse
                                            {
                                                Error = "Error parsing Informative Type",
                                                Exception = ""
                                            },
                                    HttpStatusCode.BadRequest);
                }
            };

            /// <summary>
            /// Get Payment by Id
            /// </summary>
            Get["/{pid}"] = _ =>
            {
                // The contractor id comes from the route, not the stored payment, so the ownership
                // check below compares the two.
                long contractorId = Convert.ToInt64(_.cid.ToString());
                PaymentQuery baseQuery = new PaymentQuery();
                Payment payment = null;
                baseQuery.Id = _.pid.ToString();
                payment = SC.Bus.Query<Payment>(baseQuery);

                // An unknown payment id is reported as 400 rather than 404.
                if (payment == null)
                {
                    return Response.AsJson(new ErrorResponse
                                                    {
                                                        Error = "Payment Do Not Exist!",
                                                        Exception = null
                                                    },
                                    HttpStatusCode.BadRequest);
                }

                // The stored key is split on '/' and its second part is parsed. For example,
                // "contractors/42" yields 42, which must equal cid or the payment is not returned.
                if (contractorId != Convert.ToInt64(payment.ContractorId.Split('/')[1]))
                {
                    return Response.AsJson(
                                new ErrorResponse
                                {
                                    Error = "Contractor Id Mismatch!",
                                    Exception = null
                                },
                                HttpStatusCode.BadRequest);
                }

                return Response.AsJson(
                    this.Map<PaymentEditModel>(payment),
                    HttpStatusCode.OK);
            };

            /// <summary>
            /// Save New Payment
            /// </summary>
            Post["/"] = _ =>
            {
                // The client's body becomes the new payment. Its contractor and company fields are
                // checked or overwritten below before anything is saved.
                PaymentNewModel model = this.Bind<PaymentNewModel>();

                ContractorQuery query = new ContractorQuery();
                // The raw cid string is passed to the query without the "contractors/" prefix that
                // other handlers add.
                query.ContractorId = _.cid.ToString();
                Contractor contractor = SC.Bus.Query<Contractor>(query);

                if (contractor == null)
                {
                    return Response.AsJson(
                                new ErrorResponse
                                {
                                    Error = "Contractor do not exist!",
                                    Exception = null
                                },
                                HttpStatusCode.BadRequest);
                }

                // The company id always comes from the contractor record and replaces any value
                // the client sent. For example, "companies/7" becomes "7".
                model.CompanyId = contractor.CompanyId.Split('/')[1];

                Payment payment = this.Map<Payment>(model);

                // Compares the stored contractor key with the key mapped from the body, so a body
                // naming a different contractor than cid is rejected.
                if (contractor.Id != payment.ContractorId)
                {
                    return Response.AsJson(
                                new ErrorResponse
                                {
                                    Error = "Contractor Id Mismatch!",
                                    Exception = null
                                },
                                HttpStatusCode.BadRequest);
                }

                PaymentSaveCommand cmd = new PaymentSaveCommand();
                cmd.Payment = payment;
                SC.Bus.Send(cmd);
                // Runs the wait saga after sending the save command and before responding.
                SC.Bus.Execute(new WaitForNonStaleIndexesSaga());
                
                // The response maps the entity that was sent in the save command, not a re-read of
                // stored data.
                return Response.AsJson(
                    this.Map<PaymentEditModel>(payment),
                    HttpStatusCode.OK);                
            };

            Put["/{pid}"] = _ =>
            {
                PaymentEditModel model = this.Bind<PaymentEditModel>();

                PaymentQuery q = new PaymentQuery();
                q.Id = _.pid.ToString();
                // The payment and the contractor are both looked up before any check. A missing
                // payment is reported first, even if the contractor is also missing.
                Payment payment = SC.Bus.Query<Payment>(q);

                ContractorQuery q2 = new ContractorQuery();
                q2.ContractorId = _.cid.ToString();
                Contractor contractor = SC.Bus.Query<Contractor>(q2);

                if (payment == null)
                {
                    return Response.AsJson(new ErrorResponse
                                                    {
                                                        Error = "Payment Do Not Exist!",
                                                        Exception = null
                                                    },
                                    HttpStatusCode.BadRequest);
                }

                if (contractor == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Contractor Do Not Exist!",
                        Exception = null
                    },
                    HttpStatusCode.BadRequest);
                }

                // Ownership is checked on the stored payment before the body is applied, so the
                // body cannot move a payment to another contractor at this point.
                if (contractor.Id != payment.ContractorId)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Contractor Id Mismatch",
                        Exception = null
                    },
                    HttpStatusCode.BadRequest);
                }

                // Overlays the bound edit model onto the loaded entity, so fields the mapping does
                // not set keep their stored values.
                payment = this.Map<PaymentEditModel, Payment>(model, payment);

                PaymentSaveCommand cmd = new PaymentSaveCommand();
                cmd.Payment = payment;
                // Unlike create and delete, update responds without running the wait saga.
                SC.Bus.Send(cmd);

                return Response.AsJson(
                    this.Map<PaymentEditModel>(payment),
                    HttpStatusCode.OK); 
            };

            Delete["/{pid}"] = _ =>
            {
                // Here pid must parse as a long, because the delete command takes a numeric id.
                // The GET and PUT handlers pass pid to the query as a string.
                long id = Convert.ToInt64(_.pid.ToString());
                long contractorId = Convert.ToInt64(_.cid.ToString());

                PaymentQuery q = new PaymentQuery();
                q.Id = _.pid.ToString();
                Payment payment = SC.Bus.Query<Payment>(q);

                // The ownership check only runs when the payment exists. For an unknown id, the
                // delete command is still sent and the handler returns 200.
                if (payment != null && contractorId != Convert.ToInt64(payment.ContractorId.Split('/')[1]))
                {
                    return Response.AsJson(
                                new ErrorResponse
                                {
                                    Error = "Contractor Id Mismatch!",
                                    Exception = null
                                },
                                HttpStatusCode.BadRequest);
                }

                PaymentDeleteCommand cmd = new PaymentDeleteCommand();
                cmd.Id = id;
                SC.Bus.Send(cmd);
                // Runs the wait saga after the delete command before answering.
                SC.Bus.Execute(new WaitForNonStaleIndexesSaga());

                return HttpStatusCode.OK;
            };

            // Answers 501 Not Implemented for any pid.
            Put["/{pid}/lock"] = _ => 
            {
                return HttpStatusCode.NotImplemented; 
            };

            // Answers 501 Not Implemented for any pid.
            Put["/{pid}/unlock"] = _ => 
            {
                return HttpStatusCode.NotImplemented; 
            };

            // Returns a computed view of a payment without saving anything. No command is sent on
            // this route.
            Post["/{pid}/calculate"] = _ =>
            {
                long contractorId = Convert.ToInt64(_.cid.ToString());
                long id = Convert.ToInt64(_.pid.ToString());

                PaymentNewModel model = this.Bind<PaymentNewModel>();

                // Uses Nancy validation on the bound model. A failure returns 400 with the
                // validation result as JSON.
                var validationResult = this.Validate(model);

                if(!validationResult.IsValid)
                {
                    return Response.BadRequestAsJson(validationResult);
                }

                Payment payment = new Payment();
                // A pid of 0 builds a new payment from the body. For any other pid, the empty
                // Payment created above is mapped and returned unchanged.
                if(id == 0)
                {
                    payment = new Payment()
                                {
                                    PayDate = new DateTime(_config.SuiteYear, 12, 31),
                                    ContractorId = "contractors/" + contractorId,
                                    Informative = model.Informative,
                                    InformativeTypeId = model.InformativeTypeId
                                };
                }

                // Maps whichever Payment was chosen above into an edit model and returns it with
                // 200.
                return Response.AsJson(
                    this.Map<PaymentEditModel>(payment), HttpStatusCode.OK);
            };
        }
    }
}
