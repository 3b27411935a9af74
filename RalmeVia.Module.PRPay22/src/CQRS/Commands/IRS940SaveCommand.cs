/*
 * Saves an IRS940 document. The handler passes the company id through GetStringId, and also the
 * document id when one is set. It then stores the document and saves the session right away, in
 * the same call.
 */
using Raven.Client;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
	public class IRS940SaveCommand : ICommand
	{
		public IRS940 IRS940 { get; set; }
	}

	public class IRS940SaveCommandHandler : CommandHandler<IRS940SaveCommand>
	{
		private IDocumentSession _session;

		public IRS940SaveCommandHandler(IDocumentSession session) {
            _session = session;
        }

		public override void Handle(IRS940SaveCommand command)
		{
			command.IRS940.CompanyId = _session.GetStringId<Company>(command.IRS940.CompanyId);
			// An empty Id is not passed through GetStringId, so Store receives the document
			// without an id.
			if (!string.IsNullOrEmpty(command.IRS940.Id))
			{
				command.IRS940.Id = _session.GetStringId<IRS940>(command.IRS940.Id);
			}

			_session.Store(command.IRS940);
			_session.SaveChanges();
		}	
	}
}
