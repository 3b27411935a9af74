/*
 * Finds the W2C documents of one company that carry a given e-file confirmation number. The
 * company id passes through GetStringId<Company>. The filtered W2CIndex results are projected to
 * W2C and turned into the returned list by GetUntrackedCollection.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;
using RalmeVia.Data;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay17.Data.Entities.Rows;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class W2CByEfileConfirmationNumber : IQuery
    {
        public string CompanyId { get; set; }
        public string EFileConfirmationNumber { get; set; }
    }

    public class W2CByEfileConfirmationNumberHandler : QueryHandler<W2CByEfileConfirmationNumber, List<W2C>>
    {
        private readonly IDocumentSession _session;

        public W2CByEfileConfirmationNumberHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<W2C> Handle(W2CByEfileConfirmationNumber query)
        {
            var companyId = _session.GetStringId<Company>(query.CompanyId);     

            // No wait for non-stale results is set here, so documents the index has not yet
            // processed are not matched, and an empty list means only that nothing indexed
            // matched.
            var queryable = _session.Query<W2CIndex.Result, W2CIndex>()
                .Where(x => x.CompanyId == companyId && x.EFileConfirmationNumber == query.EFileConfirmationNumber)
                .As<W2C>();                

            var result = _session.GetUntrackedCollection(queryable);            

            return result;
        }
    }
}
