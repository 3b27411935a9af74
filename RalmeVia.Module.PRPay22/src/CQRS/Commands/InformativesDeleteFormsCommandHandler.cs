/*
 * Deletes a list of informative returns for one company. Handle picks the concrete return type
 * from the Form value and runs ToggleDelete for that type. ToggleDelete loads every id and skips
 * the ones that are missing or belong to another company. An amended return is removed with direct
 * database commands, and the return it amends has its AmendedBy link cleared. Any other return is
 * deleted through the session and saved in one batch at the end.
 */
using System.Collections.Generic;
using Raven.Client;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using System.Transactions;
using Raven.Abstractions.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
	public class InformativesDeleteFormsCommandHandler : CommandHandler<InformativesDeleteFormsCommand>
	{
		private readonly IDocumentSession _session;

		public InformativesDeleteFormsCommandHandler(IDocumentSession session)
		{
			_session = session;
			// Raised to the maximum because every amended return triggers its own SaveChanges
			// inside the loop. A long id list would otherwise exceed the session's default request
			// cap and throw.
			_session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
		}

		public override void Handle(InformativesDeleteFormsCommand command)
		{
			var companyId = _session.GetStringId<Company>(command.CompanyId);

			// The switch has no default branch, so a Form value not listed here deletes nothing
			// and throws nothing.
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
		/// T must derive from InformativeReturnBase, which gives the loop access to CompanyId,
		/// Amended, Id and Amends. Load returns one entry per id, and the entry is null when no
		/// document exists for that id.
		/// </summary>
		private void ToggleDelete<T>(List<string> collection, string companyId) where T : InformativeReturnBase
		{
			foreach (var item in _session.Load<T>(collection))
			{
				// This company check stops a caller from deleting another company's returns by
				// passing their ids.
				if (item == null || item.CompanyId != companyId) continue;

				if (item.Amended)
				{
					// The raw delete and the patch are grouped in one transaction scope. If
					// Complete is not reached, the scope is disposed without completing.
					using (var scope = new TransactionScope())
					{
						// This delete goes straight to the store and bypasses session tracking.
						// The null etag means no concurrency check is made.
						_session.Advanced.DocumentStore.DatabaseCommands.Delete(item.Id, null);

						// This clears AmendedBy on the document this amendment points to
						// (item.Amends). The original return then no longer references a deleted
						// amendment.
						_session.Advanced.DocumentStore.DatabaseCommands.Patch(
							item.Amends,
							new[]
							{
								new PatchRequest
								{
									Type = PatchCommandType.Set,
									Name = "AmendedBy",
									Value = null
								}
							});

						// SaveChanges runs inside the scope, before Complete, so any pending
						// session changes are flushed as part of it.
						_session.SaveChanges();
						scope.Complete();
					}
				}
				else
				{
					// A non-amended return is only marked for deletion here. It is removed by the
					// SaveChanges after the loop.
					_session.Delete(item);
				}
			}

			// A single flush commits every session delete made for the non-amended returns.
			_session.SaveChanges();
		}
	}
}
