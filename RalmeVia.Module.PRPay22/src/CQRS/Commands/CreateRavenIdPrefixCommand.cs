using System;
using RalmeVia.Config;
using RalmeVia.Data;
using Raven.Json.Linq;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CreateRavenIdPrefixCommand : ICommand
    {
    }

    /// <summary>
    /// Writes the server prefix document that RavenDB hilo id generation reads, so ids made on this
    /// machine carry its name.
    /// </summary>
    public class CreateRavenIdPrefixCommandHandler : CommandHandler<CreateRavenIdPrefixCommand>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;

        public CreateRavenIdPrefixCommandHandler(DocumentStoreCollection documentStoreCollection)
        {
            _documentStoreCollection = documentStoreCollection;
        }

        public override void Handle(CreateRavenIdPrefixCommand command)
        {
            var databaseCommand = _documentStoreCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store.DatabaseCommands;
            const string keyForHilo = "Raven/ServerPrefixForHilo";
            // The prefix ends in a slash, so a machine named PR01 produces "PR01/".
            var documentData = new RavenJObject { { "ServerPrefix", string.Format("{0}/", Environment.MachineName) } };

            // Null etag means the put overwrites any existing prefix document without a
            // concurrency check.
            databaseCommand.Put(keyForHilo, null, documentData, new RavenJObject());
        }
    }
}
