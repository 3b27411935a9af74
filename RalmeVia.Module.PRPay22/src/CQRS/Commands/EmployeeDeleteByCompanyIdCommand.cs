/*
 * Deletes all Employee documents with a given CompanyId through Employee_Search. It first waits
 * for that index to be non-stale as of now, then starts the delete without waiting for it to
 * finish.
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
    public class EmployeeDeleteByCompanyIdCommand : ICommand
    {
        public string CompanyId { get; set; }
    }

    public class EmployeeDeleteByCompanyIdCommandHandler : CommandHandler<EmployeeDeleteByCompanyIdCommand>
    {
        private IDocumentSession _session;

        public EmployeeDeleteByCompanyIdCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(EmployeeDeleteByCompanyIdCommand command)
        {

            // The count is discarded; running it forces the wait for the index, so that newly
            // stored employees are matched.
            _session.Query<Employee, Employee_Search>()
                .Customize(e => e.WaitForNonStaleResultsAsOfNow())
                .Count(e => e.CompanyId == command.CompanyId);

            var indexName = typeof(Employee_Search).Name.Replace("_", "/");
            // The delete allows stale results (true) and is not awaited, so deletion can still be
            // running after Handle returns.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(indexName,
                new IndexQuery
                {
                    Query = _session.Query<Employee, Employee_Search>()
                            .Where(e => e.CompanyId == command.CompanyId).ToString()
                }, true);
        }
    }
}
