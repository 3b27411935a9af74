/*
 * Stores a given Application document through a RavenDB session and commits it at once. Any
 * failure whose message contains "etag" is silently ignored, and every other exception is
 * rethrown.
 */
using System;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class ApplicationUpdateCommand : ICommand
    {
        public Data.Entities.Application Application { get; set; }
    }

    public class ApplicationUpdateCommandHandler : CommandHandler<ApplicationUpdateCommand>
    {
        private IDocumentSession _session;
        public ApplicationUpdateCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(ApplicationUpdateCommand command)
        {
            try
            {
                _session.Store(command.Application);
                _session.SaveChanges();
            }
            catch (Exception e)
            {
                // This is a case-sensitive substring test on the message text only, so the
                // exception type plays no part in the decision.
                if (!e.Message.Contains("etag"))
                {
                    throw;
                }
            }
        }

    }
}
