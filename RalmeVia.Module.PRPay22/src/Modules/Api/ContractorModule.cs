/*
 * Serves contractor records over HTTP under the prefix from RoutesConfig.Instance.ApiContractor.
 * It reads query-string values and bound request bodies and turns them into bus queries, commands
 * or sagas. Returned Contractor entities are mapped to ContractorEditModel or ContractorNewModel
 * for the response. Every write sends a save or delete command and then runs
 * WaitForNonStaleIndexesSaga before replying. When a lookup finds nothing, some routes answer 400
 * with an ErrorResponse and others answer 200 with Exist set to false.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Contractor;
using RalmeVia.Module.PRPay22.Models.Infrastructure;
using RalmeVia.Module.PRPay22.Models.Paging;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class ContractorModule : NancyModule
    {
        /// <summary>
        /// All routes are registered here when Nancy builds the module, and each path is relative
        /// to the configured contractor prefix.
        /// </summary>
        public ContractorModule()
            : base(RoutesConfig.Instance.ApiContractor)
        {
            // Uses PUT so the PagingModel can be bound from the request body. The saga returns one
            // page of contractors plus Total, which is sent back in Extra. PageSize comes from the
            // saga's own PagingModel, not the bound one.
            Put["/getList"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var pagingModel = this.Bind<PagingModel>();

                var contractorSearchSagaResult = Bus.Execute<ContractorSearchSagaResult>(new ContractorSearchSaga
                {
                    PagingModel = pagingModel,
                    CompanyId = companyId,
                });

                return new SuccessResponse<ContractorEditModel, int>
                {
                    Exist = true,
                    Collection = this.Map<IList<ContractorEditModel>>(contractorSearchSagaResult.Contractors),
                    Extra = contractorSearchSagaResult.Total,
                    PageSize = contractorSearchSagaResult.PagingModel.pageSize,
                };
            };

            // Returns every contractor of the company with no paging. Only orderBy is taken from
            // the bound PagingModel, and PageSize is left unset in the response.
            Put["/getAllList"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var pagingModel = this.Bind<PagingModel>();

                // If orderBy is null or empty, ordering falls back to "SSN". For example, a body
                // with orderBy "" sends OrderBy = "SSN".
                var contractors = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
                {
                    CompanyId = companyId,
                    OrderBy = string.IsNullOrEmpty(pagingModel.orderBy) ? "SSN" : pagingModel.orderBy,
                });

                return Response.AsJson(new SuccessResponse<ContractorEditModel, int>
                {
                    Exist = true,
                    Collection = this.Map<IList<ContractorEditModel>>(contractors.Contractors),
                    Extra = contractors.Total,
                }, HttpStatusCode.OK);
            };
            
            // With no id, or an id of only whitespace, this returns an empty ContractorNewModel
            // with 200 and does no lookup.
            Get["/"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var contractorId = (string)Request.Query["id"];
                if (string.IsNullOrWhiteSpace(contractorId))
                {
                    return Response.AsJson(new ContractorNewModel(), HttpStatusCode.OK);
                }
                
                var result = Bus.Query<Contractor>(new ContractorQuery { ContractorId = contractorId });
                // A contractor that belongs to another company gets the same 400 as a missing one.
                // If the companyId parameter is absent, companyId is null, so only a contractor
                // whose CompanyId is also null gets through.
                if (result == null || result.CompanyId != companyId)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Contractor Doesn't Exist!",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }
                
                ContractorEditModel model = this.Map<ContractorEditModel>(result);
                return Response.AsJson(model, HttpStatusCode.OK);
            };

            // Looks up by SSN with no CompanyId, so the search covers all companies. A match is
            // mapped to ContractorNewModel, and a miss returns 200 with Exist false rather than an
            // error status.
            Get["/GID"] = _ =>
            {
                var gid = (string)Request.Query["gid"];
                var result = Bus.Query<Contractor>(new ContractorBySSNQuery { SSN = gid });
                
                if (result != null)
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<ContractorNewModel>(result),
                    }, HttpStatusCode.OK);

                return Response.AsJson(new SuccessResponse
                {
                    Exist = false,
                    Data = null,
                }, HttpStatusCode.OK);
            };

            // Same SSN lookup but restricted to one company. A match is mapped to the fuller
            // ContractorEditModel instead of ContractorNewModel.
            Get["/GIDLocal"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var gid = (string)Request.Query["gid"];
                var result = Bus.Query<Contractor>(new ContractorBySSNQuery { SSN = gid, CompanyId = companyId });

                if (result != null)
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<ContractorEditModel>(result),
                    }, HttpStatusCode.OK);

                return Response.AsJson(new SuccessResponse
                {
                    Exist = false,
                    Data = null,
                }, HttpStatusCode.OK);
            };

            // Works like /GID but matches on AlternateId, again without a company filter, and maps
            // to ContractorNewModel.
            Get["/AID"] = _ =>
            {
                var aid = (string)Request.Query["aid"];
                var result = Bus.Query<Contractor>(new ContractorByAlternateIdQuery { AlternateId = aid });

                if (result != null)
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<ContractorNewModel>(result),
                    }, HttpStatusCode.OK);

                return Response.AsJson(new SuccessResponse
                {
                    Exist = false,
                    Data = null,
                }, HttpStatusCode.OK);
            };

            // Company-scoped form of /AID, mapping a match to ContractorEditModel.
            Get["/AIDLocal"] = _ =>
            {
                var companyId = (string)Request.Query["companyId"];
                var aid = (string)Request.Query["aid"];
                var result = Bus.Query<Contractor>(new ContractorByAlternateIdQuery { AlternateId = aid, CompanyId = companyId });

                if (result != null)
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<ContractorEditModel>(result),
                    }, HttpStatusCode.OK);

                return Response.AsJson(new SuccessResponse
                {
                    Exist = false,
                    Data = null,
                }, HttpStatusCode.OK);
            };

            // Creates a contractor from the bound ContractorNewModel. The response is mapped from
            // the in-memory contractor object after the save and index wait, not from a fresh
            // query.
            Post["/"] = _ =>
            {
                var contractorNewModel = this.Bind<ContractorNewModel>();
                var contractor = this.Map<Contractor>(contractorNewModel);
                Bus.Send(new ContractorSaveCommand { Contractor = contractor });

                // Runs after the save command so the reply is sent only once this saga has
                // finished.
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return Response.AsJson(this.Map<ContractorEditModel>(contractor), HttpStatusCode.OK);
            };

            // Updates the contractor whose id is in the query string. The bound edit model is
            // applied to the loaded entity rather than to a new object.
            Put["/"] = _ =>
            {
                var id = (string)Request.Query["id"];
                var model = this.Bind<ContractorEditModel>();
                var contractor = Bus.Query<Contractor>(new ContractorQuery { ContractorId = id });
                // The two-type Map overload takes the loaded entity as the destination, and the
                // result is assigned back to contractor.
                contractor = this.Map<ContractorEditModel, Contractor>(model, contractor);
                
                Bus.Send(new ContractorSaveCommand { Contractor = contractor });
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return Response.AsJson(this.Map<ContractorEditModel>(contractor), HttpStatusCode.OK);
            };

            // Finds the contractor by id only, with no company parameter. An unknown id gets the
            // same 400 ErrorResponse that GET / uses.
            Put["/activate"] = _ =>
            {
                var id = (string)Request.Query["id"];
                var contractor = Bus.Query<Contractor>(new ContractorQuery { ContractorId = id });
                if (contractor == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Contractor Doesn't Exist!",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }
                // Only IsInactive is changed, and the whole loaded entity is then saved through
                // the same command as create and update.
                contractor.IsInactive = false;

                Bus.Send(new ContractorSaveCommand { Contractor = contractor });
                Bus.Execute(new WaitForNonStaleIndexesSaga());
                return Response.AsJson(this.Map<ContractorEditModel>(contractor), HttpStatusCode.OK);
            };

            // Mirror of /activate that sets IsInactive to true. It keeps the same 400 for an
            // unknown id and the same save-then-wait order.
            Put["/inactivate"] = _ =>
            {
                var id = (string)Request.Query["id"];
                var contractor = Bus.Query<Contractor>(new ContractorQuery { ContractorId = id });
                if (contractor == null)
                {
                    return Response.AsJson(new ErrorResponse
                    {
                        Error = "Contractor Doesn't Exist!",
                        Exception = null,
                    }, HttpStatusCode.BadRequest);
                }
                contractor.IsInactive = true;
                
                Bus.Send(new ContractorSaveCommand { Contractor = contractor });
                Bus.Execute(new WaitForNonStaleIndexesSaga());
                return Response.AsJson(this.Map<ContractorEditModel>(contractor), HttpStatusCode.OK);
            };
            
            // Sends the delete by id without first checking that the contractor exists. After the
            // index wait it returns a bare 200 status with no JSON body.
            Put["/delete"] = _ =>
            {
                var id = (string)Request.Query["id"];
                Bus.Send(new ContractorDeleteByIdCommand { Id = id });
                Bus.Execute(new WaitForNonStaleIndexesSaga());
                return HttpStatusCode.OK;
            };
        }
    }
}
