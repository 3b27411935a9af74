/*
 * Validator for creating an I480.6B1 record: CompanyId must be non-empty, and no I480_6B1 may
 * already exist for it.
 */
using System.Linq;
using FluentValidation;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.Models.Validators
{
    public class I4806B1NewModelValidator : AbstractValidator<I480_6B1NewModel>
    {
        private readonly IDocumentSession _session;

        public I4806B1NewModelValidator(IDocumentSession session)
        {
            _session = session;

            RuleFor(a => a.CompanyId).NotEmpty().Must(NotExist).WithMessage("Another I480.6B1 already exist for this company!");
        }

        /// <summary>
        /// Compares the raw CompanyId as given and passes only when the count is zero.
        /// </summary>
        private bool NotExist(string arg)
        {
            return _session.Query<I480_6B1>().Count(x => x.CompanyId == arg) == 0;
        }
    }
}
