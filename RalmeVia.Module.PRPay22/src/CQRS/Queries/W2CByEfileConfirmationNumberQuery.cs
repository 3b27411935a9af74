/*
 * Lists the W2Cs of one company that carry a given e-file confirmation number.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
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
            this._session = session;
        }

        public override List<W2C> Handle(W2CByEfileConfirmationNumber query)
        {
            var companyId = this._session.GetStringId<Company>(query.CompanyId);

            // The filter runs on the index's Result projection, which exposes
            // EFileConfirmationNumber, and As<W2C> returns the matches as W2C documents. Unlike
            // the all-for-company query, a null CompanyId is not rejected here and goes straight
            // to GetStringId.
            var q = this._session.Query<W2CIndex.Result, W2CIndex>()
                .Where(x => x.CompanyId == companyId && x.EFileConfirmationNumber == query.EFileConfirmationNumber)
                .As<W2C>();

            // GetUntrackedCollection runs the query and produces the returned list.
            return this._session.GetUntrackedCollection(q);
        }
    }
}
