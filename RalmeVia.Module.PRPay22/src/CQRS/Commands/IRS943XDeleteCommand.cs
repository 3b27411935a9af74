/*
 * A command whose only payload is a string Id.
 */
using Raven.Client;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
	public class IRS943XDeleteCommand : ICommand
	{
		public string Id { get; set; }
	}
}
