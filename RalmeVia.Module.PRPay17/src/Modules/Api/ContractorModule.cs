/*
 * Exposes contractor records over HTTP. Each route reads values from the query string and, where
 * needed, a bound request body. Reads go through a bus query or search saga, and writes send
 * ContractorSaveCommand or ContractorDeleteByIdCommand. Every write then runs
 * WaitForNonStaleIndexesSaga before responding. Entities are mapped to ContractorNewModel or
 * ContractorEditModel before they are returned. Company scoping differs by route: some routes pass
 * companyId into the query, the single-record GET compares it after loading, and the GID and AID
 * lookups ignore it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Nancy;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Sagas;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Models.Infrastructure;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.Modules.Api
{
    public class ContractorModule : NancyModule
    {
        /// <summary>
        /// Every route below is relative to the prefix taken from
        /// RoutesConfig.Instance.ApiContractor.
        /// </summary>
        public ContractorModule() : base(RoutesConfig.Instance.ApiContractor)
        {
            // Paged search. The PagingModel comes from the request body and companyId from the
            // query string. The saga returns one page of contractors plus the total count, which
            // is sent back in Extra.
            Put["/getList"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];

                PagingModel _p = this.Bind<PagingModel>();
                ContractorSearchSagaResult _c = Bus.Execute<ContractorSearchSagaResult>(new ContractorSearchSaga
                {
                    PagingModel = _p,
                    CompanyId = companyId
                });

                // The page size is echoed from the saga result's PagingModel, not from the bound
                // request. The object is returned without Response.AsJson, so Nancy's content
                // negotiation picks the format.
                return new SuccessResponse<ContractorEditModel, int> 
                { 
                    Exist = true, 
                    Collection = this.Map<IList<ContractorEditModel>>(_c.Contractors), 
                    Extra = _c.Total,
                    PageSize = _c.PagingModel.pageSize
                };
            };

            // Returns every contractor for the company in a single unpaged result. Only orderBy is
            // read from the bound PagingModel.
            Put["/getAllList"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];

                PagingModel _p = this.Bind<PagingModel>();
                // When orderBy is null or empty, sorting falls back to "SSN". A body with orderBy
                // "" therefore sorts by SSN.
                ContractorsAllFromCompanyIdQueryResult _c = Bus.Query<ContractorsAllFromCompanyIdQueryResult>(new ContractorsAllFromCompanyIdQuery() 
                { 
                    CompanyId = companyId,
                    OrderBy = string.IsNullOrEmpty(_p.orderBy) ? "SSN" : _p.orderBy
                });

                return Response.AsJson(new SuccessResponse<ContractorEditModel, int>
                {
                    Exist = true,
                    Collection = this.Map<IList<ContractorEditModel>>(_c.Contractors),
                    Extra = _c.Total
                }, HttpStatusCode.OK);
            };

            Get["/"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                string id = (string)Request.Query["id"];

                // A missing or blank id returns an empty ContractorNewModel instead of a lookup.
                if (string.IsNullOrWhiteSpace(id))
                {
                    return Response.AsJson(new ContractorNewModel(), HttpStatusCode.OK);
                }
                else
                {
                    Contractor _c = Bus.Query<Contractor>(new ContractorQuery() { ContractorId = id });

                    // A contractor that belongs to a different company is treated like a missing
                    // one. Both cases get the same 400 error.
                    if (_c != null && _c.CompanyId == companyId)
                    {
                        return Response.AsJson(this.Map<ContractorEditModel>(_c), HttpStatusCode.OK);
                    }
                    else
                    {
                        return Response.AsJson(new ErrorResponse
                        {
                            Error = "Contractor Doesn't Exist!",
                            Exception = null
                        }, HttpStatusCode.BadRequest);
                    }
                }
            };

            // Looks up a contractor by SSN without any company filter and returns it as a
            // ContractorNewModel. A miss is not an error: it answers 200 with Exist set to false
            // and Data null.
            Get["/GID"] = _ =>
            {
                string gid = (string)Request.Query["gid"];

                Contractor _c = Bus.Query<Contractor>(new ContractorBySSNQuery() { SSN = gid });

                if (_c != null)
                {
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<ContractorNewModel>(_c)
                    }, HttpStatusCode.OK);
                }
                else
                {
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = false,
                        Data = null
                    }, HttpStatusCode.OK);
                }
            };

            // The same SSN lookup, but limited to companyId. A hit is mapped to
            // ContractorEditModel, so the edit fields are returned.
            Get["/GIDLocal"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                string gid = (string)Request.Query["gid"];

                Contractor _c = Bus.Query<Contractor>(new ContractorBySSNQuery() { SSN = gid, CompanyId = companyId });

                if (_c != null)
                {
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<ContractorEditModel>(_c)
                    }, HttpStatusCode.OK);
                }
                else
                {
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = false,
                        Data = null
                    }, HttpStatusCode.OK);
                }
            };

            // Looks up a contractor by alternate id across all companies and returns a
            // ContractorNewModel, or 200 with Exist false on a miss.
            Get["/AID"] = _ =>
            {
                string aid = (string)Request.Query["aid"];

                Contractor _c = Bus.Query<Contractor>(new ContractorByAlternateIdQuery() { AlternateId = aid });

                if (_c != null)
                {
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<ContractorNewModel>(_c)
                    }, HttpStatusCode.OK);
                }
                else
                {
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = false,
                        Data = null
                    }, HttpStatusCode.OK);
                }
            };

            // Alternate-id lookup limited to companyId. A hit is returned as a
            // ContractorEditModel.
            Get["/AIDLocal"] = _ =>
            {
                string companyId = (string)Request.Query["companyId"];
                string aid = (string)Request.Query["aid"];

                Contractor _c = Bus.Query<Contractor>(new ContractorByAlternateIdQuery() { AlternateId = aid, CompanyId = companyId });

                if (_c != null)
                {
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = true,
                        Data = this.Map<ContractorEditModel>(_c)
                    }, HttpStatusCode.OK);
                }
                else
                {
                    return Response.AsJson(new SuccessResponse
                    {
                        Exist = false,
                        Data = null
                    }, HttpStatusCode.OK);
                }
            };

            // Create. The bound body is mapped to a new entity and saved. The response maps that
            // same entity instance, so it reflects whatever the save left on it.
            Post["/"] = _ =>
            {
                ContractorNewModel _contractorNew = this.Bind<ContractorNewModel>();
                Contractor _contractor = this.Map<Contractor>(_contractorNew);

                Bus.Send(new ContractorSaveCommand() { Contractor = _contractor });
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return Response.AsJson(this.Map<ContractorEditModel>(_contractor), HttpStatusCode.OK);
            };

            Put["/"] = _ =>
            {
                string id = (string)Request.Query["id"];

                ContractorEditModel _contractorEdit = this.Bind<ContractorEditModel>();

                Contractor _c = Bus.Query<Contractor>(new ContractorQuery() { ContractorId = id });
                // This Map overload writes the edit model's values onto the entity loaded by id.
                // Fields the mapping does not touch keep their stored values.
                _c = this.Map<ContractorEditModel, Contractor>(_contractorEdit, _c);


                // The whole merged entity is saved, and the index wait runs before the response is
                // built.
                Bus.Send(new ContractorSaveCommand() { Contractor = _c });
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return Response.AsJson(this.Map<ContractorEditModel>(_c), HttpStatusCode.OK);
            };

            Put["/activate"] = _ =>
            {
                string id = (string)Request.Query["id"];

                Contractor _c = Bus.Query<Contractor>(new ContractorQuery() { ContractorId = id });
                // Only IsInactive changes, but the full loaded entity is saved again.
                _c.IsInactive = false;

                Bus.Send(new ContractorSaveCommand() { Contractor = _c });
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return Response.AsJson(this.Map<ContractorEditModel>(_c), HttpStatusCode.OK);
            };

            Put["/inactivate"] = _ =>
            {
                string id = (string)Request.Query["id"];

                Contractor _c = Bus.Query<Contractor>(new ContractorQuery() { ContractorId = id });
                // Mirror of activate: it sets IsInactive to true and saves the whole entity.
                _c.IsInactive = true;

                Bus.Send(new ContractorSaveCommand() { Contractor = _c });
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return Response.AsJson(this.Map<ContractorEditModel>(_c), HttpStatusCode.OK);
            };

            // Delete is exposed as a PUT keyed by the query-string id. It returns a bare 200
            // status with no body.
            Put["/delete"] = _ =>
            {
                string id = (string)Request.Query["id"];

                Bus.Send(new ContractorDeleteByIdCommand() { Id = id });
                Bus.Execute(new WaitForNonStaleIndexesSaga());

                return HttpStatusCode.OK;
            };
        }
    }
}
