/*
 * Builds a new W2C from an existing W2C. The handler loads the W2C, follows its Amends references
 * back to the W2 at the start of the chain, and passes both to W2Mapping.MapW2CToW2C. The result
 * is returned without being stored.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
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
            var w2C = _session.Load<W2C>(query.W2CId);

            var orig = GetOriginal(w2C);            

            return W2Mapping.MapW2CToW2C(w2C, orig);
        }

        private W2 GetOriginal(W2C w2C)
        {
            object obj = null;

            // Converting the loaded document to a JSON object lets the Amends property be checked
            // by name, whatever the document's type.
            RavenJObject jh = RavenJObject.FromObject(_session.Load<object>(w2C.Id));
            string id = string.Empty;

            // Each pass loads the referenced document and repeats until one has no Amends key. If
            // a W2C amends another W2C that amends a W2, id ends as the W2's id.
            while (jh.ContainsKey("Amends"))
            {
                id = jh["Amends"].ToString();
                obj = _session.Load<object>(id);

                jh = RavenJObject.FromObject(obj);
            }

            if (obj != null)
            {
                // The last document is held in the session as an untyped object. Evicting it keeps
                // the Load<W2> below from returning that cached instance.
                _session.Advanced.Evict(obj);
            }

            return _session.Load<W2>(id);
        }
    }
}
