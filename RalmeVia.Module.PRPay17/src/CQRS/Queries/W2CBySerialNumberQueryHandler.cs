/*
 * Looks up one W2C for a company by serial number through W2CIndex and returns the first match, or
 * null. The company id passes through GetStringId<Company> before the comparison.
 */
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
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
            _session = session;
        }

        public override W2C Handle(W2CBySerialNumberQuery query)
        {
            #region Load W2/W2Cs
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            var serialNumber = query.SerialNumber;

            // Serial numbers are compared as long values. If more than one document in the company
            // shares a number, only the first index result is returned.
            var result = _session.Query<W2C, W2CIndex>()
                    .FirstOrDefault(x => x.CompanyId == companyId && x.SerialNumber == serialNumber);

            return result;
            #endregion            
        }
    }
}
