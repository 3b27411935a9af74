/*
 * Loads a stored I480 informative return by id and wraps it in an InformativeModel. Handle uses
 * the query's Form value to choose the concrete entity class, then passes that class as the type
 * argument to GetInformative. GetInformative loads the document through the injected RavenDB
 * session and copies its Id and CompanyId next to the entity. A Form value with no case returns
 * null instead of throwing.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class InformativeByIdQueryHandler : QueryHandler<InformativeByIdQuery, InformativeModel>
    {
        private readonly IDocumentSession _session;

        public InformativeByIdQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        /// <summary>
        /// Each listed form maps to exactly one entity class. A new InformativeType member needs a
        /// case here, or lookups for it reach the default branch and return null.
        /// </summary>
        public override InformativeModel Handle(InformativeByIdQuery query)
        {
            switch (query.Form)
            {
                case InformativeType.I480_6A:
                    return GetInformative<Informative4806A>(query.Id);

                case InformativeType.I480_6B:
                    return GetInformative<Informative4806B>(query.Id);

                case InformativeType.I480_6C:
                    return GetInformative<Informative4806C>(query.Id);

                case InformativeType.I480_6D:
                    return GetInformative<Informative4806D>(query.Id);

                case InformativeType.I480_6G:
                    return GetInformative<Informative4806G>(query.Id);

                case InformativeType.I480_6SP:
                    return GetInformative<Informative4806SP>(query.Id);

                case InformativeType.I480_7:
                    return GetInformative<Informative4807>(query.Id);

                case InformativeType.I480_7A:
                    return GetInformative<Informative4807A>(query.Id);

                case InformativeType.I480_7B:
                    return GetInformative<Informative4807B>(query.Id);

                case InformativeType.I480_7C:
                    return GetInformative<Informative4807C>(query.Id);

                case InformativeType.I480_7D:
                    return GetInformative<Informative4807D>(query.Id);

                case InformativeType.I480_7E:
                    return GetInformative<Informative4807E>(query.Id);

                case InformativeType.I480_7F:
                    return GetInformative<Informative4807F>(query.Id);

                case InformativeType.I480_7G:
                    return GetInformative<Informative4807G>(query.Id);

                default:
                    return null;
            }
        }

        /// <summary>
        /// T must derive from InformativeReturnBase, so Id and CompanyId can be read without
        /// knowing the concrete form. If the id matches no document, Load returns null and reading
        /// informative.Id then throws, so an unknown id never comes back as a null model.
        /// </summary>
        private InformativeModel GetInformative<T>(string id) where T : InformativeReturnBase
        {
            var informative = _session.Load<T>(id);
            return new InformativeModel
            {
                Informative = informative,
                Id = informative.Id,
                CompanyId = informative.CompanyId
            };
        }
    }
}
