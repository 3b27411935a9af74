/*
 * Serves contractor lookups and edits over HTTP as a Nancy module, with every route relative to
 * the base path from RoutesConfig. Each handler reads its route parameters, sends a query, saga or
 * command over the simplyCQRS bus, and maps the resulting Contractor entity to ContractorEditModel
 * or ContractorNewModel. The company id "id" is read from the captured parameters but appears in
 * none of the relative patterns, so it must come from the base path. Routes that change data send
 * a save or delete command and then run WaitForNonStaleIndexesSaga before replying.
 */
using System;
using System.Collections.Generic;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay16.CQRS.Commands;
using RalmeVia.Module.PRPay16.CQRS.Queries;
using RalmeVia.Module.PRPay16.CQRS.Sagas;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Module.PRPay16.Models.Infrastructure;
using RalmeVia.Utils;
using simplyCQRS;
using Newtonsoft.Json;

namespace RalmeVia.Module.PRPay16.Modules.Api
{
    public class ContractorModule : NancyModule
    {
        public ContractorModule()
            : base(RoutesConfig.Instance.ApiContractor)
        {
            // Paged search: the PagingModel comes from the PUT body and the saga returns the page,
            // the grand total and the paging it used. The envelope carries that total in Extra and
            // the saga's page size, and is returned as an object, so Nancy negotiates its format
            // instead of forcing JSON.
            Put["/getList"] = o =>
            {
                string companyId = (string)((dynamic)o).id;
                PagingModel request = this.Bind<PagingModel>();
                var query = simplyCQRS.Bus.Execute<ContractorSearchSagaResult>(new ContractorSearchSaga
                {
                    PagingModel = request,
                    CompanyId = companyId,
                });

                return new SuccessResponse<ContractorEditModel, int>
                {
                    Exist = true,
                    Collection = this.Map<IList<ContractorEditModel>>(query.Contractors),
                    Extra = query.Total,
                    PageSize = query.PagingModel.pageSize,
                };
            };


            Put["/getAllList"] = o =>
            {
                string companyId = (string)((dynamic)o).id;
                PagingModel request = this.Bind<PagingModel>();

                // Unpaged listing of every contractor in the company, so only orderBy from the
                // bound model is used; a null or empty orderBy falls back to "SSN".
                var query = simplyCQRS.Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery
                {
                    CompanyId = companyId,
                    OrderBy = string.IsNullOrEmpty(request.orderBy) ? "SSN" : request.orderBy,
                });

                return Response.AsJson(new SuccessResponse<ContractorEditModel, int>
                {
                    Exist = true,
                    Collection = this.Map<IList<ContractorEditModel>>(query.Contractors),
                    Extra = query.Total,
                }, HttpStatusCode.OK);
            };

            Get["/{cid}"] = o =>
            {
                string companyId = (string)((dynamic)o).id;
                string contractorId = (string)((dynamic)o).cid;

                // Route "/0" returns a blank ContractorNewModel with 200 rather than a lookup,
                // giving the client an empty form to fill.
                if (contractorId == "0" || string.IsNullOrWhiteSpace(contractorId))
                {
                    ContractorNewModel model = new ContractorNewModel();
                    return Response.AsJson(model, HttpStatusCode.OK);
                }

                var query = simplyCQRS.Bus.Query<Contractor>(new ContractorQuery { ContractorId = contractorId });

                // Ownership is decided by the second '/'-separated segment of the stored
                // CompanyId, so "companies/42" matches route id "42"; the code expects CompanyId
                // to hold at least one '/'.
                if (query != null && query.CompanyId.Split('/')[1] == companyId)
                    return Response.AsJson(
                        this.Map<ContractorEditModel>(query),
                        HttpStatusCode.OK);

                // A missing contractor and one from another company get the same 400 reply, so the
                // caller cannot tell them apart.
                return Response.AsJson(
                           new ErrorResponse
                           {
                               Error = "Contractor Doesn't Exist!",
                               Exception = null
                           },
                           HttpStatusCode.BadRequest);
            };

            // Looks up by SSN with no company filter and returns ContractorNewModel, whereas
            // "/GID/{gid}" below filters by company and returns ContractorEditModel.
            Get["/{gid}/GID"] = o =>
            {
                string gid = (string)((dynamic)o).gid;

                var query = simplyCQRS.Bus.Query<Contractor>(new ContractorBySSNQuery { SSN = gid });

                if (query != null)
                    return Response.AsJson(
                        new SuccessResponse { Exist = true, Data = this.Map<ContractorNewModel>(query) }, HttpStatusCode.OK);

                // A miss is not an error here: the reply is 200 with Exist false and null Data, so
                // clients branch on Exist.
                return Response.AsJson(
                    new SuccessResponse
                        {
                            Exist = false,
                            Data = null
                        }, HttpStatusCode.OK);
            };

            Get["/GID/{gid}"] = o =>
            {
                string companyId = (string)((dynamic)o).id;
                string gid = (string)((dynamic)o).gid;

                // Adding CompanyId narrows the SSN search to the company taken from the base path.
                var query = simplyCQRS.Bus.Query<Contractor>(new ContractorBySSNQuery { SSN = gid, CompanyId = companyId });

                if (query != null)
                    return Response.AsJson(
                        new SuccessResponse { Exist = true, Data = this.Map<ContractorEditModel>(query) }, HttpStatusCode.OK);

                return Response.AsJson(
                    new SuccessResponse
                    {
                        Exist = false,
                        Data = null
                    }, HttpStatusCode.OK);
            };

            // Same shape as the SSN lookups but keyed by alternate id; this form ignores the
            // company and maps to ContractorNewModel.
            Get["/{aid}/AID"] = o =>
            {
                string aid = (string)((dynamic)o).aid;

                var query = simplyCQRS.Bus.Query<Contractor>(new ContractorByAlternateIdQuery { AlternateId = aid });

                if (query != null)
                    return Response.AsJson(
                        new SuccessResponse { Exist = true, Data = this.Map<ContractorNewModel>(query) }, HttpStatusCode.OK);

                return Response.AsJson(
                    new SuccessResponse
                    {
                        Exist = false,
                        Data = null
                    }, HttpStatusCode.OK);
            };

            Get["/AID/{aid}"] = o =>
            {
                string companyId = (string)((dynamic)o).id;
                string aid = (string)((dynamic)o).aid;

                // Company-scoped alternate-id lookup; a miss again answers 200 with Exist false.
                var query = simplyCQRS.Bus.Query<Contractor>(new ContractorByAlternateIdQuery { AlternateId = aid, CompanyId = companyId });

                if (query != null)
                    return Response.AsJson(
                        new SuccessResponse { Exist = true, Data = this.Map<ContractorEditModel>(query) }, HttpStatusCode.OK);

                return Response.AsJson(
                    new SuccessResponse
                    {
                        Exist = false,
                        Data = null
                    }, HttpStatusCode.OK);
            };

            Post["/"] = o =>
            {
                // Creates a contractor from the posted body with no ownership check, since there
                // is no existing record to check against.
                var request = this.Bind<ContractorNewModel>();

                var contractorEntity = this.Map<Contractor>(request);

                simplyCQRS.Bus.Send(new ContractorSaveCommand { Contractor = contractorEntity });
                // Runs after the send and before replying, as in every write route here, so the
                // save is waited on before the response goes out.
                simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga());

                // The reply is mapped from the same entity instance that was sent in the command.
                return Response.AsJson(this.Map<ContractorEditModel>(contractorEntity), HttpStatusCode.OK);
            };

            Put["/{cid}"] = o =>
            {
                string companyId = (string)((dynamic)o).id;
                string contractorId = (string)((dynamic)o).cid;

                var request = this.Bind<ContractorEditModel>();
                // Loads the stored entity first so ownership is checked before any request data is
                // applied.
                Contractor contractorEntity = simplyCQRS.Bus.Query<Contractor>(new ContractorQuery { ContractorId = contractorId });

                if (!BelongsToCompany(contractorEntity, companyId))
                    return ContractorNotFound();

                // Maps the bound edit model onto the loaded entity and keeps whatever Map returns
                // as the entity to save.
                contractorEntity = this.Map(request, contractorEntity);

                simplyCQRS.Bus.Send(new ContractorSaveCommand { Contractor = contractorEntity });
                simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga());

                return Response.AsJson(this.Map<ContractorEditModel>(contractorEntity), HttpStatusCode.OK);
            };


            Put["/{cid}/activate"] = o =>
            {
                string companyId = (string)((dynamic)o).id;
                string contractorId = (string)((dynamic)o).cid;

                Contractor contractorEntity = simplyCQRS.Bus.Query<Contractor>(new ContractorQuery { ContractorId = contractorId });

                if (!BelongsToCompany(contractorEntity, companyId))
                    return ContractorNotFound();

                // Only the flag changes; the whole entity is then saved again through the same
                // command the edit route uses.
                contractorEntity.IsInactive = false;

                simplyCQRS.Bus.Send(new ContractorSaveCommand { Contractor = contractorEntity });
                simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga());

                return Response.AsJson(this.Map<ContractorEditModel>(contractorEntity), HttpStatusCode.OK);
            };

            Put["/{cid}/inactivate"] = o =>
            {
                string companyId = (string)((dynamic)o).id;
                string contractorId = (string)((dynamic)o).cid;

                Contractor contractorEntity = simplyCQRS.Bus.Query<Contractor>(new ContractorQuery { ContractorId = contractorId });

                if (!BelongsToCompany(contractorEntity, companyId))
                    return ContractorNotFound();

                // Mirror of activate with the flag set to true.
                contractorEntity.IsInactive = true;

                simplyCQRS.Bus.Send(new ContractorSaveCommand { Contractor = contractorEntity });
                simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga());

                return Response.AsJson(this.Map<ContractorEditModel>(contractorEntity), HttpStatusCode.OK);
            };

            Put["/{cid}/delete"] = o =>
            {
                string companyId = (string)((dynamic)o).id;
                string contractorId = (string)((dynamic)o).cid;
                // The cid is parsed before the lookup, so "123" becomes 123 but a cid that is not
                // a decimal integer throws here before any ownership check.
                long id = Convert.ToInt64(contractorId);

                Contractor contractorEntity = simplyCQRS.Bus.Query<Contractor>(new ContractorQuery { ContractorId = contractorId });

                if (!BelongsToCompany(contractorEntity, companyId))
                    return ContractorNotFound();

                // Deletion goes by the numeric id parsed above, while the ownership lookup used
                // the raw cid string.
                simplyCQRS.Bus.Send(new ContractorDeleteByIdCommand { Id = id });
                simplyCQRS.Bus.Execute(new WaitForNonStaleIndexesSaga());

                // Success is a bare 200 status with no body, unlike the other write routes, which
                // return the mapped model.
                return HttpStatusCode.OK;
            };
        }

        /// <summary>
        /// Returns false for a null entity, which covers a failed lookup; otherwise it compares the
        /// second '/'-separated segment of CompanyId with the route id as plain strings, so
        /// "companies/7" matches "7" but not "07".
        /// </summary>
        private static bool BelongsToCompany(Contractor contractor, string companyId)
        {
            return contractor != null && contractor.CompanyId.Split('/')[1] == companyId;
        }

        /// <summary>
        /// Shared 400 reply for the write routes when the contractor is missing or belongs to
        /// another company, with the same text the single-contractor GET uses.
        /// </summary>
        private Response ContractorNotFound()
        {
            return Response.AsJson(
                       new ErrorResponse
                       {
                           Error = "Contractor Doesn't Exist!",
                           Exception = null
                       },
                       HttpStatusCode.BadRequest);
        }
    }
}
