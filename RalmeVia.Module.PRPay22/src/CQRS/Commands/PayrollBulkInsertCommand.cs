/*
 * Defines bulk-insert commands for payrolls and contractors, each with a handler that streams its
 * list through a store-level bulk insert. Each command creates an empty list in its constructor.
 * Each handler opens one bulk insert, stores every item, and completes the insert when the using
 * block disposes it.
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
    public class PayrollBulkInsertCommand : ICommand
    {
        public PayrollBulkInsertCommand()
        {
            // Starting with an empty list lets Handle loop safely when nothing is added; assigning
            // null would make the loop throw.
            Payrolls = new List<Payroll>();
        }

        public IList<Payroll> Payrolls { get; set; }
    }

    public class ContractorBulkInsertCommand : ICommand
    {
        public ContractorBulkInsertCommand()
        {
            Contractors = new List<Contractor>();
        }

        public IList<Contractor> Contractors { get; set; }
    }

    public class PayrollBulkInsertCommandHandler
        : CommandHandler<PayrollBulkInsertCommand>
    {
        private readonly IDocumentSession _session;

        public PayrollBulkInsertCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PayrollBulkInsertCommand command)
        {
            // The bulk insert works outside the session, so these payrolls are neither tracked by
            // nor committed through _session.
            using (var insert = _session.Advanced.DocumentStore.BulkInsert())
            {
                foreach (var payroll in command.Payrolls)
                {
                    insert.Store(payroll);
                }
            }
        }
    }

    public class ContractorBulkInsertCommandHandler
        : CommandHandler<ContractorBulkInsertCommand>
    {
        private readonly IDocumentSession _session;

        public ContractorBulkInsertCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(ContractorBulkInsertCommand command)
        {
            // Works the same way as the payroll handler; an empty Contractors list stores nothing.
            using (var insert = _session.Advanced.DocumentStore.BulkInsert())
            {
                foreach (var contractor in command.Contractors)
                {
                    insert.Store(contractor);
                }
            }
        }
    }
}
