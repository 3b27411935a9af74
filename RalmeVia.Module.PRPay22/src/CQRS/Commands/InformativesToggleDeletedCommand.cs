/*
 * For each listed informative return that has an e-file confirmation number, this adds a new
 * document marking a change to its deleted state. The stored return itself is left untouched.
 * Handle maps Form to a concrete type, and ToggleDelete builds the copies. Each copy gets a fresh
 * id, an empty confirmation number, a new DocumentType, and an inverted ManuallyDeleted flag. One
 * SaveChanges writes all copies.
 */
using System.Collections.Generic;
using Raven.Client;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using static RalmeVia.Utils.Extensions.ObjectExtensions;
using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using Raven.Abstractions.Commands;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
	public class InformativesToggleDeletedCommand : ICommand
	{
		public string CompanyId { get; set; }
		public InformativeType Form { get; set; }
		public List<string> Ids { get; set; }
	}

	public class InformativesToggleDeletedCommandHandler : CommandHandler<InformativesToggleDeletedCommand>
	{
		private readonly IDocumentSession _session;

		public InformativesToggleDeletedCommandHandler(IDocumentSession session)
		{
			_session = session;
			// Raised to the maximum so that loading and storing many returns in one session does
			// not hit the default request cap.
			_session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
		}

		public override void Handle(InformativesToggleDeletedCommand command)
		{
			var companyId = _session.GetStringId<Company>(command.CompanyId);

			// A Form value not listed in the switch produces no copies.
			switch (command.Form)
			{
				case InformativeType.I480_6A:
					ToggleDelete<Informative4806A>(command.Ids, companyId);
					break;
				case InformativeType.I480_6B:
					ToggleDelete<Informative4806B>(command.Ids, companyId);
					break;
				case InformativeType.I480_6C:
					ToggleDelete<Informative4806C>(command.Ids, companyId);
					break;
				case InformativeType.I480_6D:
					ToggleDelete<Informative4806D>(command.Ids, companyId);
					break;
				case InformativeType.I480_6G:
					ToggleDelete<Informative4806G>(command.Ids, companyId);
					break;
				case InformativeType.I480_6SP:
					ToggleDelete<Informative4806SP>(command.Ids, companyId);
					break;
				case InformativeType.I480_7:
					ToggleDelete<Informative4807>(command.Ids, companyId);
					break;
				case InformativeType.I480_7A:
					ToggleDelete<Informative4807A>(command.Ids, companyId);
					break;
				case InformativeType.I480_7B:
					ToggleDelete<Informative4807B>(command.Ids, companyId);
					break;
				case InformativeType.I480_7C:
					ToggleDelete<Informative4807C>(command.Ids, companyId);
					break;
				case InformativeType.I480_7D:
					ToggleDelete<Informative4807D>(command.Ids, companyId);
					break;
				case InformativeType.I480_7E:
					ToggleDelete<Informative4807E>(command.Ids, companyId);
					break;
				case InformativeType.I480_7F:
					ToggleDelete<Informative4807F>(command.Ids, companyId);
					break;
				case InformativeType.I480_7G:
					ToggleDelete<Informative4807G>(command.Ids, companyId);
					break;

			}
		}

		/// <summary>
		/// Load returns null entries for unknown ids, and the loop skips those entries.
		/// </summary>
		private void ToggleDelete<T>(List<string> collection, string companyId)
			where T : InformativeReturnBase
		{
			foreach (var item in _session.Load<T>(collection))
			{
				// Returns with no confirmation number are skipped, so only returns that already
				// carry a confirmation number get a copy.
				if ((item == null || item.CompanyId != companyId) || string.IsNullOrEmpty(item.EFileConfirmationNumber)) continue;

				// Only the copy is changed. The loaded item keeps its values and is not deleted.
				var copy = item.Copy();
				copy.Id = null; //new document will be created on Store()
				copy.EFileConfirmationNumber = "";
				// Worked through: a return with ManuallyDeleted false and DocumentType Original
				// gets a copy typed EFileDelete. A return with ManuallyDeleted true gets a copy
				// typed EFileRegenerate.
				copy.DocumentType = copy.ManuallyDeleted || copy.DocumentType == DocumentType.Deleted
				 ? DocumentType.EFileRegenerate : DocumentType.EFileDelete;

				// When ManuallyDeleted is set, the current serial number is saved into
				// OriginalSerialNumber before the flag flips.
				if (copy.ManuallyDeleted || (copy.DocumentType == DocumentType.Deleted && !copy.Amended))
				{
					copy.OriginalSerialNumber = copy.SerialNumber;
				}
				else if (copy.ManuallyDeleted || (copy.DocumentType == DocumentType.Deleted && copy.Amended))
				{
					copy.SerialNumber = copy.OriginalSerialNumber;
				}
				// Flipping the flag means that calling the command again on the resulting copy
				// moves the return back to the other state.
				copy.ManuallyDeleted = !copy.ManuallyDeleted;
				// The timestamp uses local server time, not UTC.
				copy.CreatedOn = DateTime.Now;
				_session.Store(copy);
			}

			// One flush writes every copy stored in the loop.
			_session.SaveChanges();
		}
	}
}
