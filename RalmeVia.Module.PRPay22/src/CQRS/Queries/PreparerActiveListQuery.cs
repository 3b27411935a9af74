/*
 * Query with no parameters, asking for all preparers not marked inactive.
 */
using RalmeVia.Module.PRPay22.Data.Entities;

using simplyCQRS.Query;


namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PreparerActiveListQuery : IQuery
    {

    }
}
