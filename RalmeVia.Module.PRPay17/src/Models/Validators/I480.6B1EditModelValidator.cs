/*
 * Checks an I480.6B1 edit: the company id must be present, and exactly one I480_6B1 document must
 * carry that company id, queried through the RavenDB session.
 */
using FluentValidation;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using Raven.Client;

namespace RalmeVia.Module.PRPay17.Models.Validators
{
    public class I4806B1EditModelValidator : AbstractValidator<I480_6B1EditModel>
    {
        private readonly IDocumentSession _session;

        public I4806B1EditModelValidator(IDocumentSession session)
        {
            _session = session;

            DefaultValidatorOptions.WithMessage(RuleFor(a => a.CompanyId).NotEmpty().Must(BeOnlyOne), "Another I480.6B1 already exist for this company!");
        }

        private bool BeOnlyOne(string arg)
        {
            // Passes only when the count is exactly 1, so zero matches fail just as two or more
            // do, each with the same message.
            return _session.Query<I480_6B1>().Count(x => x.CompanyId == arg) == 1;
        }
    }
}
