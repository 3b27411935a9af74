/*
 * Records one e-file confirmation number on a chosen set of informative return documents through a
 * RavenDB session. The command carries the company, the number, the form type and the document
 * ids. The handler maps the form type to its entity class and passes that class to one generic
 * routine. That routine loads the ids, changes only the forms whose company matches, and commits
 * them. The injected session is the only state the two methods share.
 */
using System.Collections.Generic;
using Raven.Client;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Abstractions.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
	/// <summary>
	/// Form decides which entity class the Ids are loaded as, while CompanyId limits which of the
	/// loaded forms are actually changed.
	/// </summary>
	public class InformativesEFileConfirmationNumberAssignToIdsCommand : ICommand
	{
		public string CompanyId { get; set; }
		public string EFileConfirmationNumber { get; set; }
		public InformativeType Form { get; set; }
		public List<string> Ids { get; set; }
	}
	/// <summary>
	/// Sets one confirmation number on an explicit list of forms of a single type.
	/// </summary>
	public class InformativesEFileConfirmationNumberAssignToIdsCommandHandler : CommandHandler<InformativesEFileConfirmationNumberAssignToIdsCommand>
	{
		private readonly IDocumentSession _session;

		public InformativesEFileConfirmationNumberAssignToIdsCommandHandler(IDocumentSession session)
		{
			_session = session;
		}
		/// <summary>
		/// At most one case runs per command, so SaveConfirmationNumber and its SaveChanges run
		/// once or not at all.
		/// </summary>
		public override void Handle(InformativesEFileConfirmationNumberAssignToIdsCommand command)
		{
			// Converted once through GetStringId, then compared as-is with each loaded form's
			// CompanyId, so a form only matches when both are in the same string form.
			var companyId = _session.GetStringId<Company>(command.CompanyId);
			// Only the form types listed below are handled; any other type falls through and nothing is saved.
			switch (command.Form)
			{
				case InformativeType.I480_6A:
					SaveConfirmationNumber<Informative4806A>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_6B:
					SaveConfirmationNumber<Informative4806B>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_6C:
					SaveConfirmationNumber<Informative4806C>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_6D:
					SaveConfirmationNumber<Informative4806D>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_6G:
					SaveConfirmationNumber<Informative4806G>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_6SP:
					SaveConfirmationNumber<Informative4806SP>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_7:
					SaveConfirmationNumber<Informative4807>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_7A:
					SaveConfirmationNumber<Informative4807A>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_7B:
					SaveConfirmationNumber<Informative4807B>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_7C:
					SaveConfirmationNumber<Informative4807C>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_7D:
					SaveConfirmationNumber<Informative4807D>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_7E:
					SaveConfirmationNumber<Informative4807E>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_7F:
					SaveConfirmationNumber<Informative4807F>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
				case InformativeType.I480_7G:
					SaveConfirmationNumber<Informative4807G>(command.Ids, companyId, command.EFileConfirmationNumber);
					break;
			}
		}
		/// <summary>
		/// Overwrites any existing confirmation number; forms of another company are skipped and
		/// all changes are saved in one call.
		/// </summary>
		private void SaveConfirmationNumber<T>(List<string> collection, string companyId, string confirmationNumber)
			where T : InformativeReturnBase
		{
			foreach (var item in _session.Load<T>(collection))
			{
				// Example: with Ids [a, b] where b belongs to another company, only a gets the
				// number; b is left untouched and no error is raised.
				if (item.CompanyId != companyId) continue;

				item.EFileConfirmationNumber = confirmationNumber;
				_session.Store(item);
			}
			
			// Placed after the loop, so it is reached even when every form was skipped or Ids is
			// empty.
			_session.SaveChanges();
		}
	}
}
