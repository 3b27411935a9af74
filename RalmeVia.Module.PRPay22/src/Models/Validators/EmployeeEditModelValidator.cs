/*
 * Validator for EmployeeEditModel that keeps the Raven document session it receives and registers
 * no rules, so every model passes.
 */
using FluentValidation;
using RalmeVia.Module.PRPay22.Models.Employee;
using Raven.Client;
using Employee = RalmeVia.Module.PRPay22.Data.Entities.Employee;

namespace RalmeVia.Module.PRPay22.Models.Validators
{
	public class EmployeeEditModelValidator : AbstractValidator<EmployeeEditModel>
	{
		private readonly IDocumentSession _session;

		public EmployeeEditModelValidator(IDocumentSession session) : base()
		{
			_session = session;
		}
	}
}
