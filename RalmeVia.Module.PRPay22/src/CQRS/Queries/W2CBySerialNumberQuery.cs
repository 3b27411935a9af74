/*
 * Finds a company's W2C by serial number. It works like the W2 serial-number lookup but queries
 * W2CIndex.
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
    public class W2CBySerialNumberQuery : IQuery
    {
        public long SerialNumber { get; set; }

        public string CompanyId { get; set; }
    }

    public class W2CBySerialNumberQueryHandler : QueryHandler<W2CBySerialNumberQuery, W2C>
    {
        private readonly IDocumentSession _session;

        public W2CBySerialNumberQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override W2C Handle(W2CBySerialNumberQuery query)
        {
            // The company id is converted with GetStringId<Company> before matching.
            // FirstOrDefault yields null when nothing matches, and the first hit if serial numbers
            // repeat.
            var companyId = this._session.GetStringId<Company>(query.CompanyId);

            return this._session
                .Query<W2C, W2CIndex>()
                .FirstOrDefault(x => x.CompanyId == companyId && x.SerialNumber == query.SerialNumber);
        }
    }
}
