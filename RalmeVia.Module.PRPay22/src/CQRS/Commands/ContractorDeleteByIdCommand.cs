/*
 * Deletes a contractor together with its payments. It converts the id with GetStringId, waits for
 * the Payment_Search index to reflect recent writes, and deletes every payment that index finds
 * for this contractor. It then deletes the contractor document directly through the database
 * commands, bypassing the session.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class ContractorDeleteByIdCommand : ICommand
    {
        public string Id { get; set; }
    }

    public class ContractorDeleteByIdCommandHandler : CommandHandler<ContractorDeleteByIdCommand>
    {
        private readonly IDocumentSession _session;

        public ContractorDeleteByIdCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(ContractorDeleteByIdCommand command)
        {
            var contractorId = _session.GetStringId<Contractor>(command.Id);

            // The count is thrown away. The query exists only so WaitForNonStaleResultsAsOfNow
            // blocks until the index has caught up before the delete-by-index runs.
            _session.Query<Payment, Payment_Search>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Count(c => c.ContractorId == contractorId);

            // Server index names use "/" where the C# class name uses "_", so Payment_Search
            // becomes "Payment/Search".
            var index = typeof(Payment_Search).Name.Replace("_", "/");

            // ToString on the LINQ query yields the index query text for the ContractorId filter.
            // The returned operation is not waited on, so the payment deletes may still be running
            // when the contractor is deleted.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex(index, new IndexQuery { Query = _session.Query<Payment, Payment_Search>().Where(c => c.ContractorId == contractorId).ToString() }, true);

            // A null etag means the delete does not check the document's current version.
            _session.Advanced.DocumentStore.DatabaseCommands.Delete(contractorId, null);
        }
    }
}
