/*
 * Deletes all Contractor documents with a given CompanyId. It first runs a count query that waits
 * for the Contractor_Search index to catch up as of now. It then starts a delete-by-index
 * operation built from the same filter.
 */
using FluentValidation.Results;
using simplyCQRS.Command;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using System;
using Raven.Abstractions.Data;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class ContractorDeleteByCompanyIdCommand : ICommand
    {
        public string CompanyId { get; set; }
    }

    public class ContractorDeleteByCompanyIdCommandHandler : CommandHandler<ContractorDeleteByCompanyIdCommand>
    {
        private IDocumentSession _session;

        public ContractorDeleteByCompanyIdCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(ContractorDeleteByCompanyIdCommand command)
        {
            // The count result is not kept; the query runs for its WaitForNonStaleResultsAsOfNow
            // wait, so recently stored contractors are indexed before the delete.
            _session.Query<Contractor, Contractor_Search>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Count(c => c.CompanyId == command.CompanyId);

            var indexName = typeof(Contractor_Search).Name.Replace("_", "/");
            // Nothing waits on the returned operation, so Handle can return before the server
            // finishes deleting. The query text comes from ToString on the LINQ filter.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                new IndexQuery
                {
                    Query = _session.Query<Contractor, Contractor_Search>()
                        .Where(c => c.CompanyId == command.CompanyId).ToString()
                }, true);
        }
    }
}
