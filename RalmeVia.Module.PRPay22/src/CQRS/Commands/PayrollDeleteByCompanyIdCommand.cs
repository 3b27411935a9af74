/*
 * Deletes all Payroll documents with a given CompanyId through Payroll_Search. It waits for the
 * index to be non-stale as of now, then starts a delete that allows stale results and is not
 * awaited.
 */
using FluentValidation.Results;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using System;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class PayrollDeleteByCompanyIdCommand : ICommand
    {
        public string CompanyId { get; set; }
    }

    public class PayrollDeleteByCompanyIdCommandHandler : CommandHandler<PayrollDeleteByCompanyIdCommand>
    {
        private IDocumentSession _session;

        public PayrollDeleteByCompanyIdCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PayrollDeleteByCompanyIdCommand command)
        {
            // The count is thrown away; the query runs for its wait, so freshly stored payrolls
            // are in the index before deletion.
            _session.Query<Payroll, Payroll_Search>()
                .Customize(p => p.WaitForNonStaleResultsAsOfNow())
                .Count(p => p.CompanyId == command.CompanyId);

            var indexName = typeof(Payroll_Search).Name.Replace("_", "/");
            // The returned operation is not waited on, so the server may still be deleting when
            // Handle returns.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                new IndexQuery
                {
                    Query = _session.Query<Payroll, Payroll_Search>()
                        .Where(p => p.CompanyId == command.CompanyId).ToString()
                }, true);
        }
    }
}
