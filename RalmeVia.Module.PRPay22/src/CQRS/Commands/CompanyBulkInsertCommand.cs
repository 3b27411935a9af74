/*
 * Writes a list of companies through the store's bulk insert stream, outside the session. The
 * constructor starts Companies as an empty list, so a command with no companies opens and closes
 * the stream without writing anything.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;
using Raven.Abstractions.Data;
using Raven.Abstractions.Util;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CompanyBulkInsertCommand : ICommand
    {
        public CompanyBulkInsertCommand()
        {
            Companies = new List<Company>();
        }

        public IList<Company> Companies { get; set; }

        public bool AllowDocumentUpdates { get; set; }
    }

    public class CompanyBulkInsertCommandHandler : CommandHandler<CompanyBulkInsertCommand>
    {
        private readonly IDocumentSession _session;

        public CompanyBulkInsertCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(CompanyBulkInsertCommand command)
        {
            // CheckForUpdates follows AllowDocumentUpdates and lets the bulk insert overwrite
            // companies whose ids already exist. Disposing the operation at the end of the using
            // block completes it.
            using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert(options: new BulkInsertOptions { CheckForUpdates = command.AllowDocumentUpdates }))
            {
                foreach (var company in command.Companies)
                {
                    bulkInsert.Store(company);
                }
            }
        }
    }
}
