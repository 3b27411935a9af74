/*
 * Replaces one e-file confirmation number with a corrected one on every informative return of a
 * company and form type. It builds a query over the informative returns index, waits through
 * WaitForNonStaleIndexesSaga, and runs a set-based patch. It then blocks until the server finishes
 * that patch.
 */
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Abstractions.Data;
using Raven.Abstractions.Util;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.CQRS.Sagas;

namespace RalmeVia.Module.PRPay22.CQRS.Commands 
{
	public class InformativesEFileConfirmationNumberBulkEditCommand: ICommand
    {
		public string CompanyId { get; set; }
		public string EFileConfirmationNumber { get; set; }
		public string CorrectEFileConfirmationNumber { get; set; }
		public InformativeType Form { get; set; }
    }

	public class InformativesEFileConfirmationNumberBulkEditCommandHandler : CommandHandler<InformativesEFileConfirmationNumberBulkEditCommand>
	{
		private readonly IDocumentSession _session;

		public InformativesEFileConfirmationNumberBulkEditCommandHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override void Handle(InformativesEFileConfirmationNumberBulkEditCommand command)
		{
			var companyId = _session.GetStringId<Company>(command.CompanyId);

			// The confirmation number is escaped so that characters with query meaning are matched
			// literally. The form enum is written by its name.
			var query = string.Format("CompanyId:{0} AND EFileConfirmationNumber:{1} AND InformativeType:{2}", companyId, 
				  RavenQuery.Escape(command.EFileConfirmationNumber), command.Form);

			// The patch selects its documents through an index. For that reason it runs only after
			// this saga returns.
			Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
			
			// The index name becomes "Informatives/InformativeReturnsIndex" after the replace. The
			// false argument disallows querying a stale index. WaitForCompletion makes Handle
			// return only after every matching document is patched.
			_session.Advanced.DocumentStore.DatabaseCommands
				.UpdateByIndex("Informatives_InformativeReturnsIndex".Replace('_', '/'), new IndexQuery
				{
					Query = query,
					DefaultOperator = QueryOperator.And
				},
				new PatchRequest[1]
				{
					new PatchRequest
					{
						Type = PatchCommandType.Set,
						Name = "EFileConfirmationNumber",
						Value = command.CorrectEFileConfirmationNumber
					}
				}, false)
                .WaitForCompletion();
		}
	}
}
