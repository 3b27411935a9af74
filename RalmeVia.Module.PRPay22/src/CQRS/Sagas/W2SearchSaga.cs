/*
 * Runs a paged W2 search for a company and employee. Unless bypassed, the page size is resolved
 * and saved back to the application as W2ToShow. The status filter is then normalized, with
 * anything unusable becoming All, before the search query runs with the adjusted paging model.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.W2;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2
{
    public class W2SearchSagaHandler : SagaHandler<W2SearchSaga, W2SearchSagaResult>
    {
        public override W2SearchSagaResult Handle(W2SearchSaga query)
        {
            if (!query.BypassSavingParameters)
            {
                var application = Bus.Query<Application>(new ApplicationQuery());
                // Precedence is the caller's size, then the stored W2ToShow, then 4. For example,
                // sizes 0 and 0 give 4, sizes 0 and 10 give 10, and a requested 25 stays 25.
                query.PagingModel.pageSize = query.PagingModel.pageSize == 0
                                        ? (application.W2ToShow == 0 ? 4 : application.W2ToShow)
                                        : query.PagingModel.pageSize;
                // The chosen size is stored so that a later request with size 0 reuses it.
                application.W2ToShow = query.PagingModel.pageSize;
                Bus.Send(new ApplicationUpdateCommand { Application = application });
            }

            W2ShowOptions status;

            // Parsing ignores case. A failed parse, or the exact string "1", resets the filter to
            // All.
            if (!Enum.TryParse(query.PagingModel.status, true, out status) || query.PagingModel.status == "1")
            {
                query.PagingModel.status = W2ShowOptions.All.ToString();
            }

            // Enum.TryParse accepts any numeric string, even one matching no member, so this check
            // catches values such as "99".
            if (!Enum.IsDefined(typeof(W2ShowOptions), status))
            {
                query.PagingModel.status = W2ShowOptions.All.ToString();
            }

            var result = Bus.Query<W2SearchQueryResult>(
                 new W2SearchQuery
                 {
                    CompanyId = query.CompanyId,
                    EmployeeId = query.EmployeeId,
                    PagingModel = query.PagingModel
                });
            return new W2SearchSagaResult
            {
                W2S = result.W2S,
                Total = result.Total,
                PagingModel = query.PagingModel
            };
        }
    }

    public class W2SearchSaga : ISaga
    {
        public string EmployeeId { get; set; }

        public string CompanyId { get; set; }
     
        public W2PagingModel PagingModel { get; set; }
        public bool BypassSavingParameters { get; set; }
    }

    public class W2SearchSagaResult
    {
        public IList<Data.Entities.W2> W2S { get; set; }
        public long Total { get; set; }
        public W2PagingModel PagingModel { get; set; }
    }
}
