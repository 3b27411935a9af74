using RalmeVia.Module.PRPay17.Data.Entities;

using simplyCQRS.Query;


namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    /// <summary>
    /// Carries no parameters; the handler always returns every active preparer.
    /// </summary>
    public class PreparerActiveListQuery : IQuery
    {

    }
}
