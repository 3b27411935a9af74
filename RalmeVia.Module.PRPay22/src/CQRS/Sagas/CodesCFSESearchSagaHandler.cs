/*
 * Loads every CFSE code record through a bus query, sorts the whole list in memory by one of five
 * named columns, and returns it with a count. The paging model picks the column and the direction,
 * but no page slice is taken, so all records come back. A status of 1 forces ascending order and
 * makes Total report 1 whatever the list size.
 */
using simplyCQRS;
using simplyCQRS.Saga;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class CodesCFSESearchSagaHandler : SagaHandler<CodesCFSESearchSaga, CodesCFSESearchSagaResult>
    {
        public override CodesCFSESearchSagaResult Handle(CodesCFSESearchSaga saga)
        {
            var codesCFSEs = Bus.Query<List<CodesCFSE>>(new CodesCFSEQuery());

            List<CodesCFSE> codesCFSEsOrdered = new List<CodesCFSE>();

            // An empty orderBy falls back to "Code", and the default is written back into the
            // caller's paging model.
            if (string.IsNullOrEmpty(saga.PagingModel.orderBy))
                saga.PagingModel.orderBy = "Code";

            // Descending applies only when desc is set and status is not 1; status 1 always takes
            // the ascending branch.
            if (saga.PagingModel.desc && saga.PagingModel.status != 1)
            {
                // The names are compared case-sensitively, so an unmatched value such as "code" or
                // "Name" hits no case and leaves the ordered list empty, giving a result with no
                // records and Total 0.
                switch (saga.PagingModel.orderBy)
                {
                    case "Code":
                        codesCFSEsOrdered = codesCFSEs.OrderByDescending(x => x.Code).ToList();
                        break;
                    case "Group":
                        codesCFSEsOrdered = codesCFSEs.OrderByDescending(x => x.Group).ToList();
                        break;
                    case "Rate":
                        codesCFSEsOrdered = codesCFSEs.OrderByDescending(x => x.Rate).ToList();
                        break;
                    case "Spanish":
                        codesCFSEsOrdered = codesCFSEs.OrderByDescending(x => x.Spanish).ToList();
                        break;
                    case "English":
                        codesCFSEsOrdered = codesCFSEs.OrderByDescending(x => x.English).ToList();
                        break;
                }
            }
            else
            {
                switch (saga.PagingModel.orderBy)
                {
                    case "Code":
                        codesCFSEsOrdered = codesCFSEs.OrderBy(x => x.Code).ToList();
                        break;
                    case "Group":
                        codesCFSEsOrdered = codesCFSEs.OrderBy(x => x.Group).ToList();
                        break;
                    case "Rate":
                        codesCFSEsOrdered = codesCFSEs.OrderBy(x => x.Rate).ToList();
                        break;
                    case "Spanish":
                        codesCFSEsOrdered = codesCFSEs.OrderBy(x => x.Spanish).ToList();
                        break;
                    case "English":
                        codesCFSEsOrdered = codesCFSEs.OrderBy(x => x.English).ToList();
                        break;
                }
            }



            // Total is the number of ordered records, e.g. 40 codes sorted by "Rate" gives 40, but
            // status 1 overrides it to 1.
            return new CodesCFSESearchSagaResult()
            {
                CodesCFSE = codesCFSEsOrdered,
                Total = saga.PagingModel.status == 1 ? 1 : codesCFSEsOrdered.Count
            };
        }
    }
}
