/*
 * Assigns one e-file confirmation number to every return of a company, form type and amended flag
 * that has no confirmation number yet. WaitForNonStaleIndexesSaga runs first. A set-based patch
 * over the informative returns index then writes the number, and the handler waits for the
 * operation to finish.
 */
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Abstractions.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.CQRS.Sagas;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
	public class InformativesEFileConfirmationNumberMassAssignCommand : ICommand
    {
		public string CompanyId { get; set; }
		public string EFileConfirmationNumber { get; set; }
		public InformativeType InformativeType { get; set; }
		public bool Amended { get; set; } 
	}

	public class InformativesEFileConfirmationNumberMassAssignCommandHandler : CommandHandler<InformativesEFileConfirmationNumberMassAssignCommand>
	{
		private readonly IDocumentSession _session;

		public InformativesEFileConfirmationNumberMassAssignCommandHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override void Handle(InformativesEFileConfirmationNumberMassAssignCommand command)
		{
			var companyId = _session.GetStringId<Company>(command.CompanyId);

			// "NOT SerialNumber:0" leaves out returns with serial number 0. The Amended flag is
			// formatted as True or False, so original and amended returns are assigned separately.
			var query = string.Format("CompanyId:{0} AND EFileConfirmationNumber:[[EMPTY_STRING]] AND Amended:{1} AND InformativeType:{2} AND NOT SerialNumber:0", 
				companyId, command.Amended, command.InformativeType); //query here is for empty confirmation number id

			// The patch below depends on the index reflecting recent writes, so it runs only after
			// this saga returns.
			Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
			
			// Because the query only matches empty numbers, running the command twice does not
			// overwrite numbers assigned by the first run.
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
				Value = command.EFileConfirmationNumber
			}}, false).WaitForCompletion();
		}
	}
}
