/*
 * Rejects a new employee whose SSN already belongs to an employee of the same company, by counting
 * matches in the Employee_Search index through the injected RavenDB session.
 */
using FluentValidation;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.Models.Validators
{
    public class EmployeeNewModelValidator : AbstractValidator<EmployeeNewModel>
    {
        private readonly IDocumentSession _session;

        public EmployeeNewModelValidator(IDocumentSession session)
        {
            _session = session;

            // NotEmpty checks the whole model, and the message attaches to the last validator in
            // the chain, which is the Must check.
            DefaultValidatorOptions.WithMessage(RuleFor(a => a).NotEmpty().Must(UniqueSSN), "SSN already exist in this company!");
        }

        private bool UniqueSSN(EmployeeNewModel arg)
        {
            // CompanyId is compared with the "companies/" prefix added, so a value of 5 is matched
            // as companies/5; any match makes the count nonzero and fails the rule.
            return _session.Query<Employee_Search.Result, Employee_Search>().Count(x => x.CompanyId == "companies/" + arg.CompanyId && x.SSN == arg.SSN) == 0;
        }
    }
}
