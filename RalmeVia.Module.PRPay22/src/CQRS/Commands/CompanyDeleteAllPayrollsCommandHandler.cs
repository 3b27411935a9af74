/*
 * Deletes every Payroll document of one company through the Payroll_Search index
 * ("Payroll/Search"). It waits on WaitForNonStaleIndex first, then blocks on the delete operation
 * until it completes.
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
    public class CompanyDeleteAllPayrollsCommandHandler
        : CommandHandler<CompanyDeleteAllPayrollsCommand>
    {
        private IDocumentSession _session;

        public CompanyDeleteAllPayrollsCommandHandler(IDocumentSession session)
        {
            // Changes the request limit on the injected session itself, so the change outlives
            // this handler on that session.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override void Handle(CompanyDeleteAllPayrollsCommand command)
        {
            //Create key
            var indexName = typeof(Payroll_Search).Name.Replace("_", "/");
            // Runs before the delete because the delete is issued with stale results allowed
            // (true).
            _session.WaitForNonStaleIndex(indexName);
            //Delete ALL Payrolls in Company
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                new IndexQuery
                {
                    Query = "CompanyId: " + command.Company.Id
                }, true).WaitForCompletion();

        }
    }
}
