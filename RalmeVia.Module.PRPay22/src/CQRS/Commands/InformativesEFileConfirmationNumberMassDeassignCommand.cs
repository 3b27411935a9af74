/*
 * Clears a given e-file confirmation number from every return of a company, form type and amended
 * flag that carries it. This reverses a mass assignment. It uses the same sequence: first the
 * saga, then a patch through the informative returns index, then a wait for completion.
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
	public class InformativesEFileConfirmationNumberMassDeassignCommand : ICommand
    {
		public string CompanyId { get; set; }
		public string EFileConfirmationNumber { get; set; }
		public InformativeType InformativeType { get; set; }
		public bool Amended { get; set; } 
	}

	public class InformativesEFileConfirmationNumberMassDessignCommandHandler : CommandHandler<InformativesEFileConfirmationNumberMassDeassignCommand>
	{
		private readonly IDocumentSession _session;

		public InformativesEFileConfirmationNumberMassDessignCommandHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override void Handle(InformativesEFileConfirmationNumberMassDeassignCommand command)
		{
			var companyId = _session.GetStringId<Company>(command.CompanyId);

			// Unlike the assign query, this one has no SerialNumber filter. Returns with serial
			// number 0 that carry this number are cleared too.
			var query = string.Format("CompanyId:{0} AND EFileConfirmationNumber:{1} AND Amended:{2} AND InformativeType:{3}", companyId,
				RavenQuery.Escape(command.EFileConfirmationNumber), command.Amended, command.InformativeType); //delete eFile confirmation number (actual confirmation number)
			
			Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
			
			_session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex("Informatives_InformativeReturnsIndex".Replace("_", "/"), new IndexQuery
			{
				Query = query,
				DefaultOperator = QueryOperator.And
			}, 
			new PatchRequest[1]
			{
				new PatchRequest {
				// An empty string is written rather than removing the field. Cleared returns then
				// match the [[EMPTY_STRING]] query used by the assign commands.
				Type = PatchCommandType.Set,
				Name = "EFileConfirmationNumber",
				Value = ""
			}}, false).WaitForCompletion();
		}
	}
}
