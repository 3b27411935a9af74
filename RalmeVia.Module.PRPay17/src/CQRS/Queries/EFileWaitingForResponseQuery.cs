/*
 * Empty query with no parameters; its handler returns every e-file whose status is neither
 * Completed nor Rejected.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class EFileWaitingForResponseQuery : IQuery
    {
    }
}
