/*
 * Runs a paged search over all companies, with no company filter. The paging model is first passed
 * through UpdatePagingModelSaga as the company entity. The returned companies and total come back
 * together with that updated model.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Paging;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class CompanySearchSagaHandler : SagaHandler<CompanySearchSaga, CompanySearchSagaResult>
    {
        public override CompanySearchSagaResult Handle(CompanySearchSaga query)
        {
            // The updated model replaces the caller's model before querying, so the query and the
            // result share it.
            query.PagingModel = Bus.Execute<PagingModel>(new UpdatePagingModelSaga { PagingModel = query.PagingModel, Entity = PagingEntity.Company });
            var result = Bus.Query<CompanySearchQueryResult>(new CompanySearchQuery { PagingModel = query.PagingModel });
            return new CompanySearchSagaResult
            {
                Companies = result.Companies,
                Total = result.Total,
                PagingModel = query.PagingModel
            };
        }
    }

    public class CompanySearchSaga : ISaga
    {
        public PagingModel PagingModel { get; set; }
    }

    public class CompanySearchSagaResult
    {
        public IList<Company> Companies { get; set; }
        public int Total { get; set; }
        public PagingModel PagingModel { get; set; }
    }
}
