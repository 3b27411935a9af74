/*
 * Loads a single Company by its document id.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Paging;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class CompanyQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class CompanyQueryHandler : QueryHandler<CompanyQuery, Company>
    {
        private readonly IDocumentSession _session;

        public CompanyQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Company Handle(CompanyQuery query)
        {
            // CompanyId goes to Load unchanged, with no GetStringId step as in the sibling
            // handlers; Load returns null when no document has that id.
            return _session.Load<Company>(query.CompanyId);
        }

    }
}
