/*
 * Blocks a second I480.6B1 for a company: the company id must be present, and no I480_6B1 document
 * may already carry it.
 */
using FluentValidation;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using Raven.Client;

namespace RalmeVia.Module.PRPay17.Models.Validators
{
    public class I4806B1NewModelValidator : AbstractValidator<I480_6B1NewModel>
    {
        private readonly IDocumentSession _session;

        public I4806B1NewModelValidator(IDocumentSession session)
        {
            _session = session;

            DefaultValidatorOptions.WithMessage(RuleFor(a => a.CompanyId).NotEmpty().Must(NotExist), "Another I480.6B1 already exist for this company!");
        }

        private bool NotExist(string arg)
        {
            // A single existing match makes the count nonzero and fails the rule.
            return _session.Query<I480_6B1>().Count(x => x.CompanyId == arg) == 0;
        }
    }
}
