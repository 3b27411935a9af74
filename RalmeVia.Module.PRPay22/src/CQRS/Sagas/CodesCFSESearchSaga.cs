/*
 * Carries paging settings as the only input of a CFSE code search saga.
 */
using RalmeVia.Module.PRPay22.Models.Paging;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class CodesCFSESearchSaga : ISaga
    {
        public PagingModel PagingModel { get; set; }
    }
}
