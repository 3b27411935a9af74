/*
 * Finds a company's W2 by serial number. The query carries the company id and the serial number,
 * and the handler matches both against W2Index.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2BySerialNumberQuery : IQuery
    {
        public long SerialNumber { get; set; }

        public string CompanyId { get; set; }
    }

    public class W2BySerialNumberQueryHandler : QueryHandler<W2BySerialNumberQuery, W2>
    {
        private readonly IDocumentSession _session;

        public W2BySerialNumberQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override W2 Handle(W2BySerialNumberQuery query)
        {
            // The company id is first converted with GetStringId<Company>. FirstOrDefault returns
            // null when nothing matches, and only the first hit if serial numbers repeat.
            var companyId = this._session.GetStringId<Company>(query.CompanyId);

            return this._session
                .Query<W2, W2Index>()
                .FirstOrDefault(x => x.CompanyId == companyId && x.SerialNumber == query.SerialNumber);
        }
    }
}
