/*
 * Validator for PayrollEditModel that registers no rules, so FluentValidation reports every model
 * as valid.
 */
using FluentValidation;
using RalmeVia.Module.PRPay22.Models.Payroll;
using Raven.Client;


namespace RalmeVia.Module.PRPay22.Models.Validators
{
	public class PayrollEditModelValidator : AbstractValidator<PayrollEditModel>
	{
		private readonly IDocumentSession _session;
		
		public PayrollEditModelValidator(IDocumentSession session) 
		{
			_session = _session;
	
		}
	}
}
