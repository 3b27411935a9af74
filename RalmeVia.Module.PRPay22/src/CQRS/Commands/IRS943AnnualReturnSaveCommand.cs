/*
 * Saves an IRS943 annual return document. The company id, and the document id when one is set, go
 * through GetStringId before the document is stored. Store only registers the document with the
 * session. It is written to the database when that session's changes are saved.
 */
using Raven.Client;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
	public class IRS943AnnualReturnSaveCommand : ICommand
	{
		public IRS943 IRS943 { get; set; }
	}

	public class IRS943AnnualReturnSaveCommandHandler : CommandHandler<IRS943AnnualReturnSaveCommand>
	{
		private readonly IDocumentSession _session;

		public IRS943AnnualReturnSaveCommandHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override void Handle(IRS943AnnualReturnSaveCommand command)
		{
			command.IRS943.CompanyId = _session.GetStringId<Company>(command.IRS943.CompanyId);

			if (!string.IsNullOrEmpty(command.IRS943.Id))
			{
				command.IRS943.Id = _session.GetStringId<IRS943>(command.IRS943.Id);
			}

			// No SaveChanges call follows in this handler.
			_session.Store(command.IRS943);
		}
	}
}
