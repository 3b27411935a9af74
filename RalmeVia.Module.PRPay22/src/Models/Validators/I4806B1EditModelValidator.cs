/*
 * Validator for editing an I480.6B1 record: CompanyId must be non-empty, and exactly one stored
 * I480_6B1 must belong to that company.
 */
using System.Linq;
using FluentValidation;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using I480_6B1 = RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes.I480_6B1;

namespace RalmeVia.Module.PRPay22.Models.Validators
{
    public class I4806B1EditModelValidator : AbstractValidator<I480_6B1EditModel>
    {
        private readonly IDocumentSession _session;

        public I4806B1EditModelValidator(IDocumentSession session)
        {
            _session = session;
            
            RuleFor(a => a.CompanyId).NotEmpty().Must(BeOnlyOne).WithMessage("Another I480.6B1 already exist for this company!");
        }

        /// <summary>
        /// Passes only for a count of exactly one, the record being edited. Zero or two or more
        /// both fail with the same message.
        /// </summary>
        private bool BeOnlyOne(string arg)
        {
            return _session.Query<I480_6B1>().Count(x => x.CompanyId == arg) == 1;
        }
    }
}
