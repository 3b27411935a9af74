/*
 * Writes a list of Employee documents through a store-level bulk insert instead of the session.
 * The inserted documents are not tracked by the session.
 */
using FluentValidation.Results;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using RalmeVia.Data;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class EmployeeBulkInsertCommand : ICommand
    {
        public EmployeeBulkInsertCommand()
        {
            // Starts the list empty so that Handle can loop over it without a null check; setting
            // it to null would make the loop throw.
            Employees = new List<Employee>();
        }

        public IList<Employee> Employees { get; set; }
    }

    public class EmployeeBulkInsertCommandHandler
        : CommandHandler<EmployeeBulkInsertCommand>
    {
        private readonly IDocumentSession _session;

        public EmployeeBulkInsertCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(EmployeeBulkInsertCommand command)
        {
            // Disposing the bulk insert at the end of the using block completes the operation. An
            // empty list opens and closes it without storing anything.
            using (var insert = _session.Advanced.DocumentStore.BulkInsert())
            {
                foreach (var employee in command.Employees)
                {
                    insert.Store(employee);
                }
            }
        }
    }
}
