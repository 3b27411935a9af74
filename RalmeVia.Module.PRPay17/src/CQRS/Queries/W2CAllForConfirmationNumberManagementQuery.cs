/*
 * Lists all W2C documents of one company for confirmation-number management, ordered by
 * EFileConfirmationNumber, then by the original employee's last name and then first name. The
 * handler queries W2CIndex results so it can sort on these index fields. It then projects the
 * results back to W2C and hands the query to GetUntrackedCollection, which builds the list that is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities.Rows;
using RalmeVia.Utils.Collections;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class W2CAllForConfirmationNumberManagementQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class W2CAllForConfirmationNumberManagementQueryHandler :
    QueryHandler<W2CAllForConfirmationNumberManagementQuery, List<W2C>>
    {
        private readonly IDocumentSession _session;

        public W2CAllForConfirmationNumberManagementQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override List<W2C> Handle(W2CAllForConfirmationNumberManagementQuery query)
        {
            // A null or empty CompanyId throws ArgumentNullException before the session is used.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }
          
            var companyId = this._session.GetStringId<Company>(query.CompanyId);

            var queryable = this._session.Query<W2CIndex.Result, W2CIndex>()
                .Customize(x => x.WaitForNonStaleResults())
                .Where(x => x.CompanyId == companyId)
                .OrderBy(x => x.EFileConfirmationNumber)
                .ThenBy(x => x.Data_OriginalEmployeeLastName)
                .ThenBy(x => x.Data_OriginalEmployeeFirstName)
                .As<W2C>();

            var result = _session.GetUntrackedCollection(queryable);
            
            return result;
        }
    }
}
