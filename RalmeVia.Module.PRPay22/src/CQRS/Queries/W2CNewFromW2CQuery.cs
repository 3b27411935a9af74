/*
 * Builds a new W2C from an existing W2C. Handle loads the W2C, follows its Amends chain back to
 * the W2 at the root, and passes both to W2Mapping.MapW2CToW2C.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Mappings;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2CNewFromW2CQuery : IQuery
    {
        public string W2CId { get; set; }
    }

    public class W2CNewFromW2CQueryHandler : QueryHandler<W2CNewFromW2CQuery, W2C>
    {
        private readonly IDocumentSession _session;

        public W2CNewFromW2CQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override W2C Handle(W2CNewFromW2CQuery query)
        {
            var w2c = this._session.Load<W2C>(query.W2CId);

            var original = this.GetOriginal(w2c);

            return W2Mapping.MapW2CToW2C(w2c, original);
        }

        /// <summary>
        /// Reads each document as raw JSON so Amends can be followed whatever the document's type.
        /// </summary>
        private W2 GetOriginal(W2C w2C)
        {
            // Find the original W2 that this W2C is amending

            object entity = null;
            var document = this._session.Load<object>(w2C.Id);
            var raw = Raven.Json.Linq.RavenJObject.FromObject(document);
            var amended = string.Empty;

            // The loop ends at the first document with no Amends, and amended then holds that
            // document's id. For a W2C amending a W2C that amends a W2, amended ends as the W2's
            // id.
            while (raw.ContainsKey("Amends"))
            {
                amended = raw["Amends"].ToString();
                entity = this._session.Load<object>(amended);
                raw = Raven.Json.Linq.RavenJObject.FromObject(entity);
            }

            // entity stays null when the starting W2C has no Amends, so there is nothing to evict.
            if (entity != null)
            {
                // The last document was loaded untyped as object. Evicting it removes that
                // instance from the session before the same id is loaded again as W2.
                this._session.Advanced.Evict(entity);
            }

            return this._session.Load<W2>(amended);
        }
    }
}
