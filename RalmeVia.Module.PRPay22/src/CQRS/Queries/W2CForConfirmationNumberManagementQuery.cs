/*
 * Lists all W2Cs of one company in the order used for confirmation-number management, as one query
 * with no paging loop.
 */
using System;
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
    public class W2CAllForConfirmationNumberManagementQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class W2CAllForConfirmationNumberManagementQueryHandler : QueryHandler<W2CAllForConfirmationNumberManagementQuery, List<W2C>>
    {
        private readonly IDocumentSession _session;

        public W2CAllForConfirmationNumberManagementQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override List<W2C> Handle(W2CAllForConfirmationNumberManagementQuery query)
        {
            // An empty or null company id throws before any query runs.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            var companyId = this._session.GetStringId<Company>(query.CompanyId);

            // Sorting by confirmation number, then original employee last name and first name,
            // keeps W2Cs under the same confirmation together and alphabetised by employee.
            // WaitForNonStaleResults waits for the index so freshly saved W2Cs appear.
            var q = this._session.Query<W2CIndex.Result, W2CIndex>()
                .Customize(x => x.WaitForNonStaleResults())
                .Where(x => x.CompanyId == companyId)
                .OrderBy(x => x.EFileConfirmationNumber)
                .ThenBy(x => x.Data_OriginalEmployeeLastName)
                .ThenBy(x => x.Data_OriginalEmployeeFirstName)
                .As<W2C>();

            return this._session.GetUntrackedCollection(q);
        }
    }
}
