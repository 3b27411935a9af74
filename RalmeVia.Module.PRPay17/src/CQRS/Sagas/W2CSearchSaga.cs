/*
 * Normalizes the paging request for a W2C search and then runs the search over the bus. Unless
 * BypassSavingParameters is set, the page size is settled first and written back to the
 * Application settings through ApplicationUpdateCommand. Next, orderBy and status are forced to
 * valid enum names. W2CSearchQuery is then sent, and the adjusted PagingModel is returned
 * alongside the found W2Cs and their total.
 */
using RalmeVia.Module.PRPay17.CQRS.Commands;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS;
using simplyCQRS.Saga;

using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class W2CSearchSaga : ISaga
    {
        public string EmployeeId { get; set; }
        public string CompanyId { get; set; }

        /// <summary>
        /// Must be non-null. The handler rewrites pageSize, orderBy and status on this instance,
        /// and the same instance comes back in the result.
        /// </summary>
        public W2PagingModel PagingModel { get; set; }
        public bool BypassSavingParameters { get; set; }
    }

    public class W2CSearchSagaHandler : SagaHandler<W2CSearchSaga, W2CSearchSagaResult>
    {
        public override W2CSearchSagaResult Handle(W2CSearchSaga query)
        {
            if (!query.BypassSavingParameters)
            {
                Application application = Bus.Query<Application>(new ApplicationQuery());

                // The requested size wins when it is non-zero. If it is zero, the stored W2CToShow
                // is used, and if that is also zero, the size is 4. For example, pageSize 0 with
                // W2CToShow 10 gives 10, and both at 0 gives 4.
                query.PagingModel.pageSize = (query.PagingModel.pageSize == 0
                                            ? (application.W2CToShow == 0
                                                ? 4
                                                : application.W2CToShow)
                                            : query.PagingModel.pageSize);

                // Storing the chosen size makes it the default for the next request that arrives
                // with pageSize 0.
                application.W2CToShow = query.PagingModel.pageSize;

                Bus.Send(new ApplicationUpdateCommand
                {
                    Application = application
                });
            }

            W2SortOptions validator;
            // If TryParse fails, validator is left at the enum's default value, so the IsDefined
            // check below then tests that default rather than the input.
            if (!Enum.TryParse(query.PagingModel.orderBy, true, out validator))
            {
                query.PagingModel.orderBy = W2SortOptions.Name.ToString();
            }

            // TryParse also accepts numeric strings such as "99" that match no named member;
            // IsDefined catches those and falls back to Name.
            if (!Enum.IsDefined(typeof(W2SortOptions), validator))
            {
                query.PagingModel.orderBy = W2SortOptions.Name.ToString();
            }

            W2ShowOptions validator2;
            // A status of "1" is replaced by All even when it parses.
            if (!Enum.TryParse(query.PagingModel.status, true, out validator2) || query.PagingModel.status == "1")
            {
                query.PagingModel.status = W2ShowOptions.All.ToString();
            }

            if (!Enum.IsDefined(typeof(W2ShowOptions), validator2))
            {
                query.PagingModel.status = W2ShowOptions.All.ToString();
            }

            var result = Bus.Query<W2CSearchQueryResult>(new W2CSearchQuery
            {
                CompanyId = query.CompanyId,
                EmployeeId = query.EmployeeId,
                PagingModel = query.PagingModel
            });

            return new W2CSearchSagaResult
            {
                W2Cs = result.W2Cs,
                Total = result.Total,
                PagingModel = query.PagingModel
            };
        }
    }

    public class W2CSearchSagaResult
    {
        public IList<W2C> W2Cs { get; set; }
        public Int64 Total { get; set; }
        public W2PagingModel PagingModel { get; set; }
    }
}
