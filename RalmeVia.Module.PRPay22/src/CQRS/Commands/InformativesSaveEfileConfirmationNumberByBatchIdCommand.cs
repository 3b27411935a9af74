/*
 * Writes an e-file confirmation number onto the returns of one upload batch. Matching returns must
 * belong to the company and have the given informative and document types. They must still lack a
 * confirmation number and have a serial number other than 0. The handler runs
 * WaitForNonStaleIndexesSaga, patches through the informative returns index and waits for the
 * patch to complete.
 */
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using Raven.Abstractions.Data;
using Raven.Abstractions.Util;
using RalmeVia.Module.PRPay22.CQRS.Sagas;

namespace RalmeVia.Module.PRPay22.CQRS.Commands 
{
	public class InformativesSaveEfileConfirmationNumberByBatchIdCommand: ICommand
    {
		public string CompanyId { get; set; }
		public InformativeType InformativeType { get; set; }
		public DocumentType FileType { get; set; } 
		public string BatchId { get; set; }
		public string EFileConfirmationId { get; set; }
    }

	public class InformativesSaveEfileConfirmationNumberByBatchIdCommandHandler : CommandHandler<InformativesSaveEfileConfirmationNumberByBatchIdCommand>
	{
		private readonly IDocumentSession _session;

		public InformativesSaveEfileConfirmationNumberByBatchIdCommandHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override void Handle(InformativesSaveEfileConfirmationNumberByBatchIdCommand command)
		{
			// Here the saga runs before the query string is built. Because neither step depends on
			// the other, the order has no effect on the result.
			Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

			// CompanyId is used exactly as given, without GetStringId, so it must already be in
			// the form the index stores. Only BatchId is escaped.
			var query = string.Format("CompanyId:{0} AND InformativeType:{1} AND DocumentType:{2} AND BatchId:{3} AND EFileConfirmationNumber:[[EMPTY_STRING]] AND NOT SerialNumber: 0", command.CompanyId, command.InformativeType, command.FileType, RavenQuery.Escape(command.BatchId));
							
			_session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex("Informatives_InformativeReturnsIndex".Replace("_", "/"), new IndexQuery
			{
				Query = query,
				DefaultOperator = QueryOperator.And
			}, 
			new PatchRequest[1]
			{
				new PatchRequest {
					Type = PatchCommandType.Set,
					Name = "EFileConfirmationNumber",
					Value = command.EFileConfirmationId
			}}, false).WaitForCompletion();
		}
	}
}
