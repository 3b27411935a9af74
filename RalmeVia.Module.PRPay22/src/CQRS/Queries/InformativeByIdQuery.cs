using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// One informative return of a company by its id; Form picks the entity type to load.
    /// </summary>
    public class InformativeByIdQuery : IQuery
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public InformativeType Form { get; set; }
    }
}
