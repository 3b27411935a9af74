/*
 * Deletes every Contractor document of one company through the Contractor_Search index and blocks
 * until the server-side delete completes. The constructor lifts the request limit on the injected
 * session. Handle then builds the index name from the index class, calls WaitForNonStaleIndex, and
 * issues a delete-by-index query with stale results allowed.
 */
using System;
using FluentValidation.Results;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CompanyDeleteAllContractorsCommandHandler
        : CommandHandler<CompanyDeleteAllContractorsCommand>
    {
        private IDocumentSession _session;

        public CompanyDeleteAllContractorsCommandHandler(IDocumentSession session)
        {
            // The limit is raised on the session object passed in, so it stays raised for any
            // other code that uses the same session.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        /// <summary>
        /// The index name comes from the class name with underscores turned into slashes, so
        /// Contractor_Search becomes "Contractor/Search".
        /// </summary>
        public override void Handle(CompanyDeleteAllContractorsCommand command)
        {
            //Create key
            var indexName = typeof(Contractor_Search).Name.Replace("_", "/");
            // This runs before the delete because the delete below is issued with the allow-stale
            // flag set to true.
            _session.WaitForNonStaleIndex(indexName);
            //Delete ALL Contractors in Company
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                new IndexQuery
                {
                    Query = "CompanyId: " + command.Company.Id
                }, true).WaitForCompletion();

        }
    }
}
