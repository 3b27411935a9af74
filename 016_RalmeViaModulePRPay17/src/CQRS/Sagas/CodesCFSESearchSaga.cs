using RalmeVia.Module.PRPay17.Models;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Carries paging options for searching the risk code catalog.
    /// </summary>
    public class CodesCFSESearchSaga : ISaga
    {
        public PagingModel PagingModel { get; set; }
    }
}
